// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm (Unity engine is not here). The request goes
// out for real over HTTP and is finished inside the constructor, so a run repeats exactly; a host
// that cannot be reached ends with error set within a few seconds. The only network here is this
// machine's, so a host other than the loopback one is not tried: it ends with error set at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(5) }) { Timeout = TimeSpan.FromSeconds(30) };

		byte[] body = new byte[0];
		Texture2D tex;
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public string text { get { return new UTF8Encoding(false).GetString(body).TrimStart('\uFEFF'); } }

		// The reply as an image: a PNG gives its size (pixels are not decoded); anything else gives
		// Unity's 8x8 stand-in.
		public Texture2D texture
		{
			get
			{
				if (tex != null) return tex;
				int w = 8, h = 8;
				if (body.Length >= 24 && body[0] == 0x89 && body[1] == (byte)'P' && body[2] == (byte)'N' && body[3] == (byte)'G')
				{
					w = (body[16] << 24) | (body[17] << 16) | (body[18] << 8) | body[19];
					h = (body[20] << 24) | (body[21] << 16) | (body[22] << 8) | body[23];
				}
				tex = new Texture2D(w, h);
				return tex;
			}
		}

		public WWW(string url) { Send(new HttpRequestMessage(HttpMethod.Get, url)); }

		public WWW(string url, byte[] postData)
		{
			var req = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData ?? new byte[0]) };
			req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			Send(req);
		}

		public WWW(string url, WWWForm form)
		{
			var req = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(form.data) };
			foreach (var h in form.headers) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			Send(req);
		}

		void Send(HttpRequestMessage req)
		{
			try
			{
				if (!req.RequestUri.IsLoopback) throw new HttpRequestException("Cannot resolve destination host");
				using (HttpResponseMessage resp = client.Send(req))
				{
					var ms = new MemoryStream();
					resp.Content.ReadAsStream().CopyTo(ms);
					body = ms.ToArray();
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
				if (string.IsNullOrEmpty(error)) error = "Cannot connect to destination host";
			}
			isDone = true;
		}

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}

	// Fields in the order added; sent form-urlencoded, or multipart when binary data was added.
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
		static int boundaries;
		readonly string boundary = "----StandInFormBoundary" + (++boundaries).ToString("x8");

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName, mimeType ?? "application/octet-stream"));
		}

		internal Dictionary<string, string> headers
		{
			get
			{
				string type = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + boundary;
				return new Dictionary<string, string> { { "Content-Type", type } };
			}
		}

		public byte[] data
		{
			get
			{
				if (files.Count == 0)
				{
					var parts = new List<string>();
					foreach (var f in fields) parts.Add(WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value));
					return Encoding.UTF8.GetBytes(string.Join("&", parts));
				}
				var ms = new MemoryStream();
				void W(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (var f in fields)
					W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" + f.Value + "\r\n");
				foreach (var f in files)
				{
					W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
					ms.Write(f.Item2, 0, f.Item2.Length);
					W("\r\n");
				}
				W("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
