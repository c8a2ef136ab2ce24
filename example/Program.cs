// The host example: plays the part of the Unity player. It builds the scenes, starts at scene 0 and reads
// typed commands, one a line, until the input ends (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Scenes must be registered before scene 0 loads, because Host.Load throws for a scene number
	/// it has no builder for. Each input line then runs as one command, until ReadLine returns null
	/// at the end of input.
	/// </summary>
	public static void Main() {
		Scenes.Register();
		// Prints one line per exception: its type, its message and only the first stack frame,
		// trimmed.
		Host.OnError = e => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		Host.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null) Shell.Execute(line, Console.Out);
	}
}

public static class Shell {
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Jump and Slide go through Input.Button. Any other name parses as a KeyCode, ignoring case,
	/// so "space" gives Space; an unknown name throws out of Execute.
	/// </summary>
	static KeyCode Key(string name) {
		return name == "Jump" || name == "Slide" ? Input.Button(name) : (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	public static void Execute(string line, TextWriter output) {
		// Splits at the first space only: "touch 100 200" gives the command "touch" and the
		// argument "100 200". A blank line gives the empty command, which does nothing.
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0]) {
			case "frames": Host.Frames(int.Parse(arg)); break;
			case "press": Host.Press(Key(arg)); break;
			case "release": Host.Release(Key(arg)); break;
			// Key down and key up each get a frame of their own, so the game sees both edges.
			case "tap": Host.Press(Key(arg)); Host.Frame(); Host.Release(Key(arg)); Host.Frame(); break;
			case "touch":
				string[] xy = arg.Split(' ');
				Vector2 at = new Vector2(F(xy[0]), F(xy[1]));
				// A touch is a Began and then an Ended at the same point, one frame each.
				Host.Touch(at, TouchPhase.Began); Host.Frame();
				Host.Touch(at, TouchPhase.Ended); Host.Frame();
				break;
			case "click": Click(arg, output); break;
			case "type": Host.Type(arg); Host.Frames(2); break;
			case "load": Host.Load(int.Parse(arg)); break;
			case "screen": foreach (Host.Drawn d in Host.Shown) output.WriteLine(d); break;
			case "show": Show(arg, output); break;
			case "": break;
			default: output.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// A button by its text or style name (the one drawn last), or a point; one frame takes the click, the next shows its effect.
	static void Click(string arg, TextWriter output) {
		string[] xy = arg.Split(' ');
		// Two words that start with a number are a point, as in "click 120 40". Anything else is
		// matched whole against a button's text or style.
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) {
			Host.Click(new Vector2(x, F(xy[1])));
		} else {
			// Newlines in button text are compared in their escaped form, as the screen command
			// prints them. Shown holds the previous frame's OnGUI draws.
			Host.Drawn button = Host.Shown.FindLast(d => d.kind == "Button" && ((d.text ?? "").Replace("\n", "\\n") == arg || d.style == arg));
			if (button == null) { output.WriteLine("no button " + arg); return; }
			Host.Click(new Vector2(button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2));
		}
		Host.Frames(2);
	}

	static void Show(string name, TextWriter output) {
		// A match by name is tried before a match by tag.
		GameObject go = GameObject.Find(name) ?? GameObject.FindWithTag(name);
		if (go == null) { output.WriteLine("nothing named " + name); return; }
		output.WriteLine(go.name + " at " + go.transform.position);
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is Transform) continue;
			output.Write("  " + c.GetType().Name + ":");
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				output.Write(" " + f.Name + "=" + Text(f.GetValue(c)));
			output.WriteLine();
		}
	}

	static string Text(object v) {
		// Strings print whole even though they are IEnumerable; null prints as the empty string.
		if (v is string || !(v is IEnumerable list)) return Convert.ToString(v, CultureInfo.InvariantCulture);
		string s = "";
		int n = 0;
		// Every item is counted but only the first eight are formatted: a 10-element array prints
		// eight items and then ",... 10".
		foreach (object o in list) if (n++ < 8) s += (s == "" ? "" : ",") + Text(o);
		return "[" + s + (n > 8 ? ",... " + n : "") + "]";
	}
}
