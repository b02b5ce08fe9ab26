// Stand-in for the game server (not here): a loopback HTTP server taking the client's urlencoded form posts
// (every value Encryption.EncryptIt("M" + value)) and answering JSON objects whose values are EncryptIt(value).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
	/// <summary>A reply object: properties in the order added; plain values are sent encrypted as JSON strings.</summary>
	public class Reply
	{
		public readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>();

		public Reply Add(string key, object value)
		{
			Items.Add(new KeyValuePair<string, object>(key, value is Reply ? value : Encryption.EncryptIt(ToText(value))));
			return this;
		}

		/// <summary>A value sent as it is (NEW_PACKAGE_NAME, which the client only URL-unescapes).</summary>
		public Reply AddPlain(string key, string value)
		{
			Items.Add(new KeyValuePair<string, object>(key, new PlainText { Text = value ?? string.Empty }));
			return this;
		}

		class PlainText { public string Text; }

		public static string ToText(object value)
		{
			if (value == null) return string.Empty;
			if (value is bool) return (bool)value ? "1" : "0";
			if (value is float) return ((float)value).ToString("0.########", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public string ToJson()
		{
			using (MemoryStream ms = new MemoryStream()) {
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
					Write(w);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, object> kv in Items) {
				w.WritePropertyName(kv.Key);
				if (kv.Value is Reply) ((Reply)kv.Value).Write(w);
				else if (kv.Value is PlainText) w.WriteStringValue(((PlainText)kv.Value).Text);
				else w.WriteStringValue((string)kv.Value);
			}
			w.WriteEndObject();
		}
	}

	/// <summary>The decoded form of one request.</summary>
	public class Request
	{
		public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
		public string Mode { get { return this["Mode"]; } }
		public string this[string key] { get { string v; return Fields.TryGetValue(key, out v) ? v : string.Empty; } }
		public bool Has(string key) { return Fields.ContainsKey(key); }
		public int Int(string key, int def = 0)
		{
			int v;
			return int.TryParse(this[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		/// <summary>Parses a urlencoded body; each value is URL-decoded, decrypted, NUL-trimmed and loses its leading "M".</summary>
		public static Request Parse(string body, bool encrypted = true)
		{
			Request r = new Request();
			if (string.IsNullOrEmpty(body)) return r;
			foreach (string pair in body.Split('&')) {
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
				if (encrypted) {
					try { value = Encryption.DecryptIt(value).TrimEnd('\0'); } catch (Exception) { continue; }
					if (value.StartsWith("M", StringComparison.Ordinal)) value = value.Substring(1);
				}
				r.Fields[name] = value;
			}
			return r;
		}

		/// <summary>Decodes one reply value as the client's ToData does (so callers need not name Encryption).</summary>
		public static string Decrypt(string value)
		{
			string data = Encryption.DecryptIt(value);
			return data.Length == 32 ? data.Replace("\0", string.Empty) : data;
		}

		/// <summary>Builds a body as the client's WWWManager.AddField does (for tests and checks).</summary>
		public static string Build(params string[] nameValues)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i + 1 < nameValues.Length; i += 2) {
				if (sb.Length > 0) sb.Append('&');
				sb.Append(WebUtility.UrlEncode(nameValues[i])).Append('=').Append(WebUtility.UrlEncode(Encryption.EncryptIt("M" + nameValues[i + 1])));
			}
			return sb.ToString();
		}
	}

	public partial class GameServer
	{
		HttpListener listener;
		Thread thread;
		volatile bool running;

		public int Port { get; private set; }
		/// <summary>The URL to give DataManager.URL. Any path is answered.</summary>
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
		public ServerState State { get; private set; }
		/// <summary>When set, the state is written here after each request that changes it.</summary>
		public string StateFile;
		/// <summary>Requests handled, for tests waiting on fire-and-forget Modes.</summary>
		public int RequestCount;
		public event Action<Request> RequestHandled;

		public GameServer(int port = 0, ServerState state = null)
		{
			Port = port;
			State = state ?? new ServerState();
		}

		/// <summary>Reads settings: GAME_SERVER_PORT, GAME_SERVER_STATE_FILE, GAME_SERVER_OFF (e.g. "3,5"), GAME_SERVER_EVENT, GAME_SERVER_DOWN (description), GAME_SERVER_VERSION (the latest client version), GAME_SERVER_HERO_IDS (e.g. "10,11,12").</summary>
		public static GameServer FromEnvironment(string portArg = null)
		{
			string portText = portArg ?? Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port;
			if (!int.TryParse(portText, out port)) port = 0;
			string file = Environment.GetEnvironmentVariable("GAME_SERVER_STATE_FILE");
			GameServer s = new GameServer(port, ServerState.LoadFrom(file));
			s.StateFile = string.IsNullOrEmpty(file) ? null : file;
			ServerConfig c = s.State.Config;
			string off = Environment.GetEnvironmentVariable("GAME_SERVER_OFF");
			if (!string.IsNullOrEmpty(off)) {
				foreach (string n in off.Split(',')) {
					int i;
					if (int.TryParse(n.Trim(), out i) && i >= 1 && i <= c.ServerOn.Length) c.ServerOn[i - 1] = false;
				}
			}
			int ev;
			if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_EVENT"), out ev)) c.EventServer = ev;
			string down = Environment.GetEnvironmentVariable("GAME_SERVER_DOWN");
			if (!string.IsNullOrEmpty(down)) { c.ServerInfo = "SERVERDOWN"; c.Description = down; }
			string version = Environment.GetEnvironmentVariable("GAME_SERVER_VERSION");
			if (!string.IsNullOrEmpty(version)) c.Version = version;
			string heroes = Environment.GetEnvironmentVariable("GAME_SERVER_HERO_IDS");
			if (!string.IsNullOrEmpty(heroes)) c.HeroUnitIDs = Array.ConvertAll(heroes.Split(','), h => int.Parse(h.Trim(), CultureInfo.InvariantCulture));
			return s;
		}

		public void Start()
		{
			if (running) return;
			if (Port == 0) Port = FreePort();
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			running = true;
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (!running) return;
			running = false;
			try { listener.Stop(); listener.Close(); } catch (Exception) { }
			thread.Join(2000);
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		void Loop()
		{
			while (running) {
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { break; }
				ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			try {
				byte[] bytes;
				string type = "application/json; charset=utf-8";
				if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) {
					bytes = Portrait();
					type = "image/png";
				} else {
					string body;
					using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = sr.ReadToEnd();
					bytes = Encoding.UTF8.GetBytes(HandleBody(body));
				}
				ctx.Response.StatusCode = 200;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.OutputStream.Close();
			} catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + e);
				try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
			}
		}

		/// <summary>Answers one urlencoded body (the same as an HTTP post, without the socket).</summary>
		public string HandleBody(string body)
		{
			Request req = Request.Parse(body);
			string reply;
			lock (State) {
				reply = Handle(req).ToJson();
				if (StateFile != null) State.SaveTo(StateFile);
			}
			Interlocked.Increment(ref RequestCount);
			if (RequestHandled != null) RequestHandled(req);
			return reply;
		}

		/// <summary>Answers name/value pairs without HTTP, e.g. Call("Mode", "LoadData", "Server", "1", "UserID", "dev1"); returns the JSON text.</summary>
		public string Call(params string[] nameValues) { return HandleBody(Request.Build(nameValues)); }

		/// <summary>The URL of a portrait image served by this server.</summary>
		public string PortraitUrl(string name) { return Url + "portrait/" + Uri.EscapeDataString(name) + ".png"; }

		static byte[] portrait;

		/// <summary>A 96x96 grey PNG, for portrait GETs.</summary>
		static byte[] Portrait()
		{
			if (portrait != null) return portrait;
			const int size = 96;
			byte[] raw = new byte[size * (size * 3 + 1)];
			for (int i = 0; i < raw.Length; i++) raw[i] = (byte)(i % (size * 3 + 1) == 0 ? 0 : 128);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, size); BigEndian(ihdr, 4, size);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			portrait = png.ToArray();
			return portrait;
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void BigEndian(byte[] b, int at, int v) { BigEndian(b, at, (uint)v); }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			BigEndian(c, 0, ~crc);
			s.Write(c, 0, 4);
		}
	}
}
