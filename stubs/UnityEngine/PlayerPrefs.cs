// Stand-in for UnityEngine.PlayerPrefs (Unity engine is not here): values kept in the file named by
// Player.PrefsFile (one "type<TAB>key<TAB>value" a line, escaped), written on each Set, so a restart
// keeps them; in memory only when PrefsFile is null.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;
		static string loadedFrom;

		public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		/// <summary>
		/// Rewrites the whole file on every Set, where Unity writes PlayerPrefs to disk on
		/// PlayerPrefs.Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Write(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }

		static Dictionary<string, object> Values
		{
			get
			{
				if (!loaded || loadedFrom != Player.PrefsFile) Reload();
				return values;
			}
		}

		internal static void Reload()
		{
			values.Clear();
			loaded = true;
			loadedFrom = Player.PrefsFile;
			if (loadedFrom == null || !File.Exists(loadedFrom)) return;
			foreach (string line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				if (p[0] == "i" && int.TryParse(val, out int i)) values[key] = i;
				else if (p[0] == "s") values[key] = val;
			}
		}

		static void Write()
		{
			if (Player.PrefsFile == null) return;
			var sb = new StringBuilder();
			foreach (var pair in values)
				sb.Append(pair.Value is int ? "i" : "s").Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.ToString())).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(Player.PrefsFile));
			Directory.CreateDirectory(dir);
			string tmp = Player.PrefsFile + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, Player.PrefsFile, true);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
