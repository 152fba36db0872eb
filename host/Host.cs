// The start: loads the Title scene and runs frames, taking one typed command a line (see README "Run").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Start resets the world, registers the scenes and loads
/// Title. Exec splits a line on spaces, switches on the first word and turns any exception into an
/// "error: ..." reply. Objects are named by "Type#n" specs, which Find resolves among active
/// components of the game assembly's types. Call and set reach members by reflection, walking up
/// base types, while wait, key and tap advance frames through Player.
/// </summary>
public static class Host
{
	/// <summary>
	/// Field adds DeclaredOnly at each level, so private fields declared in base classes are still
	/// found.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>A fresh world (PlayerPrefs from GAME_DATA), the scenes registered, and the Title scene loaded.</summary>
	public static void Start()
	{
		Player.Reset();
		Scenes.Register();
		Player.LoadScene("Title");
	}

	/// <summary>Runs one command and answers it in one line (several for show); errors as "error: ...".</summary>
	public static string Exec(string line)
	{
		// Empty entries are dropped, so runs of spaces separate words like one space; a blank line
		// answers "", which Program does not print.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		try
		{
			switch (w[0])
			{
				case "wait":
					Player.Run(float.Parse(Arg(w, 1), CultureInfo.InvariantCulture));
					return "ok t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture);
				case "call":
					// Every word after the method name is passed on, and Call picks an overload by
					// how many it can take.
					return Call(Find(Arg(w, 1)), Arg(w, 2), w.Length > 3 ? w[3..] : new string[0]);
				case "press":
				{
					Button button = Find(Arg(w, 1)).GetComponent<Button>();
					if (button == null) return "error: no Button on " + w[1];
					button.onClick.Invoke();
					return "ok";
				}
				case "scroll":
				{
					// Drags the list's content to that height, as a finger does, and the list hears it move.
					ScrollRect list = Find(Arg(w, 1)).GetComponentInChildren<ScrollRect>();
					if (list == null) return "error: no ScrollRect in " + w[1];
					float y = float.Parse(Arg(w, 2), CultureInfo.InvariantCulture);
					list.content.localPosition = new Vector3(0, y, 0);
					// Scroll range is content height minus viewport height: content 1000 and
					// viewport 600 give 400, so y=100 reports 1-100/400=0.75; when the content
					// fits (range ≤ 0) it reports 1.
					float range = list.content.sizeDelta.y - list.GetComponent<RectTransform>().sizeDelta.y;
					list.onValueChanged.Invoke(new Vector2(0, range > 0 ? Mathf.Clamp01(1 - y / range) : 1));
					return "ok";
				}
				case "set":
				{
					Component c = Find(Arg(w, 1));
					FieldInfo f = Field(c.GetType(), Arg(w, 2));
					var input = f?.GetValue(c) as InputField;
					if (input == null) return "error: no InputField in " + w[2];
					// The text is words 3 onward joined by single spaces, so runs of spaces
					// collapse and "set X f" alone sets an empty text.
					input.text = string.Join(" ", w, 3, w.Length - 3);
					return "ok";
				}
				case "key":
					Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(w, 1), true));
					Player.Step();
					return "ok";
				case "tap":
				{
					Vector3 p = Find(Arg(w, 1)).transform.position;
					RaycastHit hit;
					// The raycast only shapes the reply; Touch receives the object's position
					// either way, and with no main camera the reply is "touched nothing".
					bool any = Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(p), out hit);
					Player.Touch(new Vector2(p.x, p.y));
					Player.Step();
					return any ? "ok: touched " + Path(hit.transform) : "ok: touched nothing";
				}
				case "show":
				{
					var sb = new StringBuilder();
					foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
						if (t.enabled && !string.IsNullOrEmpty(t.text)) sb.Append(Path(t.transform)).Append(": ").Append(t.text.Replace("\n", "\\n")).Append('\n');
					return sb.Length == 0 ? "(no text)" : sb.ToString().TrimEnd('\n');
				}
				case "quit":
					Player.Quit();
					return "ok";
				default:
					return "error: unknown command " + w[0];
			}
		}
		catch (Exception e)
		{
			// Call's reflective Invoke wraps the method's own exception; unwrapping reports that
			// message instead.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogException(e);
			return "error: " + e.Message;
		}
	}

	static string Arg(string[] w, int i)
	{
		// Caught in Exec, so a short command answers "error: missing argument".
		if (i >= w.Length) throw new ArgumentException("missing argument");
		return w[i];
	}

	static string Path(Transform t)
	{
		// Example: a label under a popup under PopupMgr gives "PopupMgr/Menu/titleArt".
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	static Type TypeNamed(string name)
	{
		// Only the game's assembly is searched, so engine types such as Button cannot be named;
		// the first type with that simple name wins.
		foreach (Type t in typeof(GameMgr).Assembly.GetTypes())
			if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
		throw new ArgumentException("no component type " + name);
	}

	// "Type#n": the n-th active component of that type, in creation order.
	static Component Find(string spec)
	{
		string[] p = spec.Split('#');
		// Without "#n" the first match is taken; "Coin#3" is the fourth.
		int n = p.Length > 1 ? int.Parse(p[1]) : 0;
		Type type = TypeNamed(p[0]);
		var list = new List<Component>();
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>()) if (type.IsInstanceOfType(c)) list.Add(c);
		if (n >= list.Count) throw new ArgumentException("no active " + spec);
		return list[n];
	}

	static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		return null;
	}

	static string Call(Component target, string name, string[] args)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] ps = m.GetParameters();
				// Overloads with more parameters than words still qualify if the extra ones are
				// optional.
				if (m.Name != name || ps.Length < args.Length) continue;
				var values = new object[ps.Length];
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
				{
					if (i >= args.Length) { fits = ps[i].IsOptional; values[i] = ps[i].DefaultValue; continue; }
					Type pt = ps[i].ParameterType;
					// GameObject and Component parameters take a spec, enums ignore case, and the
					// rest convert with invariant culture; a failed conversion rejects this
					// overload and the search goes on.
					try { values[i] = pt == typeof(GameObject) ? Find(args[i]).gameObject : typeof(Component).IsAssignableFrom(pt) ? Find(args[i]).GetComponent(pt)
						: pt.IsEnum ? Enum.Parse(pt, args[i], true) : Convert.ChangeType(args[i], pt, CultureInfo.InvariantCulture); }
					catch (Exception) { fits = false; }
				}
				if (!fits) continue;
				object result = m.Invoke(target, values);
				// A null result prints as "ok: ".
				return m.ReturnType == typeof(void) ? "ok" : "ok: " + result;
			}
		throw new ArgumentException("no method " + name + " taking " + args.Length + " argument(s) on " + target.GetType().Name);
	}
}
