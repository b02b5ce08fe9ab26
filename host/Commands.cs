// The player's input, one command a line, as NGUI would deliver it:
//   tap Type[#n].Method [argument]   calls that handler on the n-th live instance of the component
//   set Type[#n].field[.field] value  sets a widget's value as the player would (its change handlers run)
//   wait seconds                      runs the game
//   show Type[#n].field[.field]       prints a widget's value or text, or any value
//   key Escape                        presses the key for one frame (the device's back key)
//   touch x,y seconds                 holds a finger on the screen at x,y (pixels from the bottom left), then lifts it
//   quit
// After tap and set the game runs SettleSeconds, and after each command what changed on screen is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public class Commands
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public float SettleSeconds = 1f;
		public readonly ScreenWatch Screen = new ScreenWatch();
		readonly TextWriter output;
		int errorsShown, urlsShown;

		public Commands(TextWriter output) { this.output = output ?? TextWriter.Null; }

		// Runs one line; false once the game should end.
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			try
			{
				switch (words[0])
				{
					case "tap": Tap(words[1], words.Length > 2 ? words[2] : null); Player.Run(SettleSeconds); break;
					case "set": Set(words[1], words.Length > 2 ? words[2] : ""); Player.Run(SettleSeconds); break;
					case "wait": Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
					case "show": output.WriteLine("value " + words[1] + ": " + Show(words[1])); break;
					case "key": Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Player.Run(SettleSeconds); break;
					case "touch": Touch(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); Player.Run(SettleSeconds); break;
					case "quit": Application.Quit(); break;
					default: output.WriteLine("unknown command: " + words[0] + " (tap, set, wait, show, key, touch, quit)"); break;
				}
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
			}
			PrintScreen();
			return !Player.QuitRequested;
		}

		// Prints what changed on screen and the errors the game logged since the last time.
		public void PrintScreen()
		{
			foreach (string l in Screen.Changes()) output.WriteLine(l);
			for (; errorsShown < Player.Errors.Count; errorsShown++)
				output.WriteLine("error: " + Player.Errors[errorsShown].Split('\n')[0].Trim());
			for (; urlsShown < Player.OpenedUrls.Count; urlsShown++)
				output.WriteLine("opened " + Player.OpenedUrls[urlsShown]);
			if (Player.QuitRequested) output.WriteLine("quit");
			output.Flush();
		}

		// A component type of the game or of the stand-ins (NGUI's widgets, the engine's).
		public static Type FindType(string name)
		{
			foreach (Assembly a in new[] { typeof(DataManager).Assembly, typeof(GameObject).Assembly })
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("no component type " + name);
		}

		// "Type" or "Type#n": the n-th live instance, inactive ones included, in scene order.
		public static Component Instance(string spec)
		{
			string[] p = spec.Split('#');
			Type type = FindType(p[0]);
			int n = p.Length > 1 ? int.Parse(p[1]) : 0;
			var list = new List<Component>();
			foreach (GameObject g in ScreenWatch.All())
				foreach (Component c in g.GetComponentsInChildren<Component>(true))
					if (c.gameObject == g && type.IsInstanceOfType(c)) list.Add(c);
			if (n >= list.Count) throw new ArgumentException("there are " + list.Count + " " + p[0]);
			return list[n];
		}

		// An object path ("/UI Root/...") or Type[#n] (its game object).
		public static GameObject Object(string arg)
		{
			if (arg.Contains("/"))
			{
				foreach (GameObject g in ScreenWatch.All()) if (ScreenWatch.PathOf(g) == arg) return g;
				throw new ArgumentException("no object " + arg);
			}
			return Instance(arg).gameObject;
		}

		public object Tap(string target, string arg)
		{
			int dot = target.IndexOf('.');
			Component c = Instance(target.Substring(0, dot));
			string name = target.Substring(dot + 1);
			MethodInfo m = null;
			for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Any | BindingFlags.DeclaredOnly))
					if (mi.Name == name && Takes(mi.GetParameters(), arg == null ? 0 : 1)) { m = mi; break; }
			if (m == null) throw new ArgumentException(c.GetType().Name + " has no " + name + (arg == null ? "()" : "(argument)"));
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) args[i] = i == 0 && arg != null ? Convert(arg, ps[0].ParameterType) : ps[i].DefaultValue;
			object result = m.Invoke(c, args);
			if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			return result;
		}

		// Takes that many arguments, the rest being optional.
		static bool Takes(ParameterInfo[] ps, int given)
		{
			if (ps.Length < given) return false;
			for (int i = given; i < ps.Length; i++) if (!ps[i].IsOptional) return false;
			return true;
		}

		static void Touch(string at, float seconds)
		{
			string[] xy = at.Split(',');
			Player.Touch(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
			Player.Run(seconds);
			Player.Release();
		}

		public void Set(string target, string value)
		{
			Member(target, out object owner, out MemberInfo member);
			object current = Get(owner, member);
			if (current is UIToggle || current is UIInput || current is UIPopupList)
			{
				owner = current;
				member = current.GetType().GetProperty("value");
			}
			Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
			object v = Convert(value, type);
			if (member is FieldInfo fi) fi.SetValue(owner, v); else ((PropertyInfo)member).SetValue(owner, v);
		}

		public string Show(string target)
		{
			Member(target, out object owner, out MemberInfo member);
			object v = Get(owner, member);
			if (v is UILabel l) v = l.text;
			else if (v is tk2dTextMesh t) v = t.text;
			else if (v is UIToggle tg) v = tg.value;
			else if (v is UIInput i) v = i.value;
			else if (v is UIPopupList pl) v = pl.value;
			else if (v is UIButton b) v = b.isEnabled ? "enabled" : "disabled";
			else if (v is GameObject g) v = ScreenWatch.PathOf(g) + (g.activeInHierarchy ? " (active)" : " (inactive)");
			return v == null ? "null" : System.Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		// Walks Type[#n].a.b.c to the owner of the last member.
		static void Member(string target, out object owner, out MemberInfo member)
		{
			string[] parts = target.Split('.');
			owner = Instance(parts[0]);
			member = null;
			for (int i = 1; i < parts.Length; i++)
			{
				if (i > 1) owner = Get(owner, member);
				if (owner == null) throw new ArgumentException(parts[i - 1] + " is null");
				member = null;
				for (Type t = owner.GetType(); t != null && member == null; t = t.BaseType)
					member = (MemberInfo)t.GetField(parts[i], Any | BindingFlags.DeclaredOnly) ?? t.GetProperty(parts[i], Any | BindingFlags.DeclaredOnly);
				if (member == null) throw new ArgumentException(owner.GetType().Name + " has no " + parts[i]);
			}
			if (member == null) throw new ArgumentException("name a field: " + target);
		}

		static object Get(object owner, MemberInfo member)
		{
			return member is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
		}

		static object Convert(string text, Type type)
		{
			if (type == typeof(string)) return text;
			if (type == typeof(GameObject)) return Object(text);
			if (typeof(Component).IsAssignableFrom(type)) return Object(text).GetComponent(type);
			if (type.IsEnum) return Enum.Parse(type, text, true);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
