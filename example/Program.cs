/*
 * Drives the game from text. Main registers the scene builders, starts the splash scene and then
 * reads standard input, one command per line. Each line goes to Command inside Run, so a failing
 * command prints a message and reading goes on. Commands name objects by path through Find and
 * move time forward by stepping EngineHost frames. They reach components by reflection: Call
 * invokes public methods, Set writes fields or properties and Show prints state. Convert turns
 * text into typed arguments and Fmt turns values back into text, while last keeps each call's
 * result so a later `$` argument can reuse it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// The engine player's part: registers the scene builders, starts at SplashScene and runs the
// commands read from standard input, one a line (see README).
public static class Program
{
	/// <summary>
	/// Invariant culture makes numbers read and print with a dot decimal whatever the machine's
	/// locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	static object last;	// what the last `call` returned: ARG `$`

	public static void Main()
	{
		MenuScenes.Register();
		TeachScene.Register();
		LevelScenes.Register();
		// Start also goes through Run, so a failure while building the splash scene is printed and
		// command reading still begins.
		Run(() => EngineHost.Start(SceneName.nSplash));
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without an echo; every other line
			// is echoed as "> line" before its output.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// Runs of spaces give no empty tokens, so "wait  1" still splits into two parts.
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Run(() => Command(a));
		}
	}

	static void Run(Action act)
	{
		try { act(); }
		catch (Exception e) {
			// Reflective Invoke wraps the called method's own exception; unwrapping it reports the
			// real type and message.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// Bad input, such as an unknown enum name, an unparsable number or an argument error
			// raised here, prints one short error line. Other exceptions also print their type and
			// the first stack frame, with newlines in the message flattened to spaces.
			if (e is ArgumentException || e is FormatException) { Console.WriteLine("error: " + e.Message); return; }
			Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message.Replace('\n', ' ')
				+ " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}
	}

	static void Frames(float seconds)
	{
		// Runs sixty frames per second of game time, rounded, and at least one frame: 0.5 gives 30
		// frames, and 0.004 rounds to 0 and is raised to 1.
		int n = Math.Max(1, (int)Math.Round(seconds * 60));
		for (int i = 0; i < n; i++) EngineHost.Frame();
	}

	static void Command(string[] a)
	{
		string cmd = a[0].ToLowerInvariant();
		// This is the minimum token count, command word included. Extra tokens are allowed (call,
		// new and set use them), and an unlisted command gets -1.
		int need = cmd switch { "wait" => 2, "click" => 2, "select" => 3, "key" => 3, "touch" => 5, "call" => 3,
			"show" => 2, "scenes" => 1, "new" => 2, "set" => 4, "axis" => 3, _ => -1 };
		if (need < 0) { Console.WriteLine("unknown command: " + a[0]); return; }
		if (a.Length < need) { Console.WriteLine(a[0] + ": missing arguments"); return; }
		GameObject go = null;
		// These commands take an object path as their first argument and stop here if it resolves
		// to nothing.
		if (cmd == "click" || cmd == "select" || cmd == "call" || cmd == "show" || cmd == "set") {
			go = Find(a[1]);
			if (go == null) { Console.WriteLine("no such object: " + a[1]); return; }
		}
		switch (cmd) {
		case "wait":
			Frames(F(a[1]));
			Console.WriteLine("waited " + a[1] + " s");
			break;
		case "click": {
			Button b = go.GetComponent<Button>();
			// The checks run in order and report the first one that fails; onClick is invoked
			// directly, not through a pointer event.
			if (b == null) Console.WriteLine("no Button on " + a[1]);
			else if (!go.activeInHierarchy) Console.WriteLine("hidden: " + a[1]);
			else if (!b.interactable || !b.enabled) Console.WriteLine("not interactable: " + a[1]);
			else { b.onClick.Invoke(); Console.WriteLine("clicked " + a[1]); }
			break;
		}
		case "select": {
			Dropdown d = go.GetComponent<Dropdown>();
			// The index is parsed before the Dropdown checks, so a non-number fails with a format
			// error even on the wrong object.
			int n = int.Parse(a[2], Inv);
			if (d == null) Console.WriteLine("no Dropdown on " + a[1]);
			else if (!go.activeInHierarchy) Console.WriteLine("hidden: " + a[1]);
			else if (n < 0 || n >= d.options.Count) Console.WriteLine("no option " + n + " (" + d.options.Count + " options)");
			else { d.value = n; Console.WriteLine("selected " + n + " = " + d.options[n].text); }
			break;
		}
		case "key": {
			// Key names match KeyCode members without regard to case, so "space" and "Space" both
			// work.
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
			EngineHost.SetKey(k, true);
			// The release sits in finally, so a bad duration never leaves the key held; the extra
			// frame afterwards lets the release be seen.
			try { Frames(F(a[2])); } finally { EngineHost.SetKey(k, false); }
			EngineHost.Frame();
			Console.WriteLine("held " + k + " " + a[2] + " s");
			break;
		}
		case "touch": {
			string p = a[2].ToLowerInvariant();
			// Only these three words map to touch phases; any other word is an argument error,
			// raised before a touch is sent.
			TouchPhase ph = p == "down" ? TouchPhase.Began : p == "move" ? TouchPhase.Moved : p == "up" ? TouchPhase.Ended
				: throw new ArgumentException("phase must be down, move or up");
			EngineHost.SetTouch(int.Parse(a[1], Inv), ph, new Vector2(F(a[3]), F(a[4])));
			EngineHost.Frame();
			Console.WriteLine("touch " + a[1] + " " + ph + " " + a[3] + "," + a[4]);
			break;
		}
		case "call": Call(go, a); break;
		case "show": Show(a[1], go); break;
		case "scenes":
			for (int i = 0; i < SceneManager.sceneCount; i++) {
				Scene s = SceneManager.GetSceneAt(i);
				Console.WriteLine("scene " + s.name + (s.name == SceneManager.GetActiveScene().name ? " (active)" : "") + ": "
					+ string.Join(", ", s.GetRootGameObjects().Select(g => g.name + (g.activeSelf ? "" : " (inactive)"))));
			}
			break;
		case "new": {
			// All types are resolved before anything is made, so an unknown type name creates no
			// object.
			var types = a.Skip(2).Select(n => FindType(n) ?? throw new ArgumentException("no component type " + n)).ToList();
			int slash = a[1].LastIndexOf('/');
			// The part before the last slash is the parent path and must exist; with no slash the
			// object is made at scene root. For "GameUI/GameLayer/Probe" the parent is
			// GameUI/GameLayer and the new name is Probe.
			GameObject parent = slash < 0 ? null : Find(a[1].Substring(0, slash)) ?? throw new ArgumentException("no such object: " + a[1].Substring(0, slash));
			GameObject made = new GameObject(a[1].Substring(slash + 1));
			if (parent != null) made.transform.SetParent(parent.transform, false);
			foreach (Type t in types) made.AddComponent(t);
			Console.WriteLine("new " + a[1] + (types.Count > 0 ? " with " + string.Join(", ", types.Select(t => t.Name)) : ""));
			break;
		}
		case "set": Set(go, a); break;
		case "axis": {
			// Every token between the command and the last one is the axis name, so names with
			// spaces work: "axis Mouse X 0.5" sets "Mouse X" to 0.5.
			string name = string.Join(" ", a.Skip(1).Take(a.Length - 2));
			EngineHost.SetAxis(name, F(a[a.Length - 1]));
			Console.WriteLine("axis " + name + " = " + a[a.Length - 1]);
			break;
		}
		}
	}

	// PATH: "Root/Child/Child", also inactive objects; a segment "#N" is the N-th child.
	public static GameObject Find(string path)
	{
		// Every loaded scene is searched, and each root with the first segment's name is tried in
		// turn, so a path that fails under one same-named root can still resolve under another.
		string[] parts = path.Split('/');
		for (int i = 0; i < SceneManager.sceneCount; i++)
			foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects()) {
				if (root.name != parts[0]) continue;
				Transform t = root.transform;
				for (int j = 1; j < parts.Length && t != null; j++)
					t = parts[j].StartsWith("#") ? (int.TryParse(parts[j].Substring(1), out int n) && n < t.childCount ? t.GetChild(n) : null)
						: t.Find(parts[j]);
				if (t != null) return t.gameObject;
			}
		// This fallback runs when no scene root resolves the path; GameObject.Find only sees
		// active objects.
		return GameObject.Find(path);
	}

	static float F(string s) { return float.Parse(s, Inv); }

	static Type FindType(string name)
	{
		// The assemblies are searched in this order: the game's own, the one holding TweenScale,
		// then UnityEngine's. The first Component type with that short or full name wins.
		foreach (Assembly asm in new[] { typeof(KnowledgeFile).Assembly, typeof(TweenScale).Assembly, typeof(GameObject).Assembly })
			foreach (Type t in asm.GetTypes())
				if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
		return null;
	}

	static Component FindComponent(GameObject go, string typeName)
	{
		return go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
	}

	// Text to a value of type t: an object path for objects, enum names, numbers, bools, "x,y,z" vectors, "r,g,b,a" colours.
	static object Convert(string s, Type t)
	{
		// `$` gives the last call's result only when it fits the wanted type; otherwise it falls
		// through and is read as ordinary text.
		if (s == "$" && t.IsInstanceOfType(last)) return last;
		if (t == typeof(string)) return s;
		if (typeof(UnityEngine.Object).IsAssignableFrom(t)) {
			if (s == "null") return null;
			// Unity objects that are neither GameObjects nor components are assets, loaded by
			// Resources path; the others go through Find and then GetComponent.
			if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
				return Resources.Load(s, t) ?? throw new ArgumentException("no " + t.Name + " in Resources: " + s);
			GameObject go = Find(s);
			if (go == null) throw new ArgumentException("no such object: " + s);
			if (t == typeof(GameObject)) return go;
			return go.GetComponent(t) ?? throw new ArgumentException("no " + t.Name + " on " + s);
		}
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(bool)) return bool.Parse(s);
		// The delegate prints "callback" and the text when invoked, so a script's callback can be
		// seen firing.
		if (typeof(Delegate).IsAssignableFrom(t)) { Action said = () => Console.WriteLine("callback " + s); return Delegate.CreateDelegate(t, said.Target, said.Method); }
		// Anything still unmatched is first read as comma-separated numbers, so a non-numeric
		// value fails here as a format error before the generic conversion below.
		float[] v = s.Split(',').Select(F).ToArray();
		// Missing parts take defaults: "1,2" read as a Vector3 is (1,2,0), a three-part colour
		// gets alpha 1, and a quaternion takes three Euler angles in degrees.
		if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
		if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
		if (t == typeof(Color)) return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
		if (t == typeof(Quaternion)) return Quaternion.Euler(v[0], v[1], v[2]);
		// Remaining types such as int go through ChangeType; a failure is rethrown as an argument
		// error, so Run prints it briefly.
		try { return System.Convert.ChangeType(s, t, Inv); }
		catch (Exception) { throw new ArgumentException("can't read \"" + s + "\" as " + t.Name); }
	}

	static void Call(GameObject go, string[] a)
	{
		string[] args = a.Skip(3).ToArray();
		// Components are tried in their order on the object, with the GameObject itself last. The
		// first one with a public instance method of that name and argument count is called, so
		// the argument count picks among overloads.
		foreach (object c in go.GetComponents<Component>().Cast<object>().Append(go)) {
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == a[2] && x.GetParameters().Length == args.Length);
			if (m == null) continue;
			object[] p = m.GetParameters().Select((pi, i) => Convert(args[i], pi.ParameterType)).ToArray();
			// last takes every result, null for void methods, so a later `$` refers to this call.
			object r = last = m.Invoke(c, p);
			Console.WriteLine("called " + c.GetType().Name + "." + m.Name + (m.ReturnType == typeof(void) ? "" : " = " + Fmt(r)));
			return;
		}
		Console.WriteLine("no public method " + a[2] + " with " + args.Length + " argument(s) on " + a[1]);
	}

	static void Set(GameObject go, string[] a)
	{
		// Splitting at the last dot lets the component be a full type name, as in
		// UnityEngine.UI.Text.text.
		int dot = a[2].LastIndexOf('.');
		if (dot < 0) { Console.WriteLine("set: expected COMPONENT.FIELD"); return; }
		string comp = a[2].Substring(0, dot), member = a[2].Substring(dot + 1);
		// GameObject and Transform are named directly; any other prefix is matched against the
		// attached component types.
		object target = comp == "GameObject" ? go : comp == "Transform" ? go.transform : (object)FindComponent(go, comp);
		if (target == null) { Console.WriteLine("no component " + comp + " on " + a[1]); return; }
		// The rest of the line, spaces kept, is the value, so a text can hold several words.
		string value = string.Join(" ", a.Skip(3));
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		FieldInfo f = target.GetType().GetField(member, all);
		// Non-public members count too, and a field of that name wins over a property.
		PropertyInfo p = f == null ? target.GetType().GetProperty(member, all) : null;
		if (f != null) f.SetValue(target, Convert(value, f.FieldType));
		else if (p != null && p.CanWrite) p.SetValue(target, Convert(value, p.PropertyType));
		else { Console.WriteLine("no settable " + member + " on " + comp); return; }
		// The value is read back after writing, so the line shows what was actually stored.
		Console.WriteLine("set " + comp + "." + member + " = " + Fmt(f != null ? f.GetValue(target) : p.GetValue(target)));
	}

	static void Show(string path, GameObject go)
	{
		Transform t = go.transform;
		// "(parent hidden)" marks an object that is active itself but sits under an inactive
		// parent.
		Console.WriteLine(path + ": active=" + go.activeSelf + (go.activeSelf && !go.activeInHierarchy ? " (parent hidden)" : "")
			+ " pos=" + Fmt(t.localPosition) + " rot=" + Fmt(t.localEulerAngles)
			+ (t.childCount > 0 ? " children=" + string.Join(",", t.Cast<Transform>().Select(c => c.name)) : "")
			+ (t.localScale != Vector3.one ? " scale=" + Fmt(t.localScale) : ""));
		foreach (Component c in go.GetComponents<Component>()) {
			// This is tested before the Transform skip because RectTransform is a Transform.
			if (c is RectTransform rt && rt.sizeDelta != Vector2.zero) Console.WriteLine("  RectTransform: size=" + Fmt(rt.sizeDelta));
			if (c is Transform) continue;
			var v = new List<string>();
			if (c is Behaviour bh && !bh.enabled || c is Renderer rd && !rd.enabled) v.Add("enabled=False");
			switch (c) {
			case Text x: v.Add("text=\"" + x.text + "\""); v.Add("fontSize=" + x.fontSize); v.Add("color=" + Fmt(x.color)); break;
			case Button x: v.Add("interactable=" + x.interactable); break;
			case Image x: v.Add("fill=" + Fmt(x.fillAmount)); v.Add("color=" + Fmt(x.color)); break;
			case Dropdown x:
				v.Add("value=" + x.value); v.Add("options=[" + string.Join("|", x.options.Select(o => o.text)) + "]");
				if (x.captionText != null) v.Add("caption=\"" + x.captionText.text + "\"");
				break;
			case AudioSource x: v.Add("playing=" + x.isPlaying); v.Add("clip=" + (x.clip != null ? x.clip.name : "none")); break;
			case Rigidbody x: v.Add("velocity=" + Fmt(x.velocity)); break;
			case ParticleSystem x: v.Add("playing=" + x.isPlaying); break;
			case Renderer x: if (x.sharedMaterial != null) v.Add("material=" + x.sharedMaterial.name); break;
			case Animation x: v.Add("clip=" + Fmt(x.clip)); break;
			case Camera x:
				v.Add("rect=(" + Fmt(x.rect.x) + "," + Fmt(x.rect.y) + "," + Fmt(x.rect.width) + "," + Fmt(x.rect.height) + ")");
				v.Add("cullingMask=" + x.cullingMask); v.Add("near=" + Fmt(x.nearClipPlane));
				break;
			default:
				// The game's own scripts: their simple public values (progress, speed, indices...).
				if (c.GetType().Assembly == typeof(KnowledgeFile).Assembly) v.AddRange(Values(c));
				break;
			}
			Console.WriteLine("  " + c.GetType().Name + (v.Count > 0 ? ": " + string.Join(" ", v) : ""));
		}
	}

	static IEnumerable<string> Values(Component c)
	{
		// Walks up the base types only while they stay in the component's assembly, so engine base
		// classes add nothing. DeclaredOnly lists each member once, at the type that declares it,
		// and public static fields are included.
		for (Type t = c.GetType(); t != null && t.Assembly == c.GetType().Assembly; t = t.BaseType) {
			const BindingFlags fl = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			foreach (FieldInfo f in t.GetFields(fl | BindingFlags.Static))
				if (Simple(f.FieldType)) yield return f.Name + "=" + Fmt(f.GetValue(c));
			foreach (PropertyInfo p in t.GetProperties(fl)) {
				if (!Simple(p.PropertyType) || !p.CanRead || p.GetIndexParameters().Length > 0) continue;
				object r;
				// A getter that throws is skipped instead of ending the listing.
				try { r = p.GetValue(c); } catch { continue; }
				yield return p.Name + "=" + Fmt(r);
			}
		}
	}

	static bool Simple(Type t)
	{
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color);
	}

	static string Fmt(object o)
	{
		switch (o) {
		case null: return "null";
		// Prints at most three decimals with trailing zeros dropped: 1.23456 prints 1.235 and 2
		// prints 2.
		case float f: return f.ToString("0.###", Inv);
		case double d: return d.ToString("0.###", Inv);
		case Vector3 v: return "(" + Fmt(v.x) + "," + Fmt(v.y) + "," + Fmt(v.z) + ")";
		case Vector2 v: return "(" + Fmt(v.x) + "," + Fmt(v.y) + ")";
		case Color c: return "(" + Fmt(c.r) + "," + Fmt(c.g) + "," + Fmt(c.b) + "," + Fmt(c.a) + ")";
		case UnityEngine.Object u: return u.name;
		default: return System.Convert.ToString(o, Inv);
		}
	}
}
