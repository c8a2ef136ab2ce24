// Plain stand-in for the Unity engine (not Unity): keys, buttons and touches as the host sets them,
// and an immediate-mode GUI that draws nothing but keeps a list of what was drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Only these four key codes exist, where Unity has its full key set. A key name such as "a" or
	/// "return" therefore fails in the Enum.Parse call inside Key and throws ArgumentException.
	/// </summary>
	public enum KeyCode { None, Space, LeftControl, S }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static List<Touch> touchList = new List<Touch>();

		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
		public static bool GetButton(string button) { return GetKey(Button(button)); }
		public static bool GetButtonDown(string button) { return GetKeyDown(Button(button)); }
		public static bool GetButtonUp(string button) { return GetKeyUp(Button(button)); }

		// Key names as Unity writes them: "space", "left ctrl", "s".
		public static KeyCode Key(string name) {
			if (name == "space") return KeyCode.Space;
			if (name == "left ctrl") return KeyCode.LeftControl;
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		// The input manager's buttons: Jump on space, Slide on left control.
		public static KeyCode Button(string button) {
			if (button == "Jump") return KeyCode.Space;
			if (button == "Slide") return KeyCode.LeftControl;
			throw new ArgumentException("Input Button " + button + " is not setup.");
		}

		internal static void EndFrame() {
			down.Clear();
			up.Clear();
			touchList.Clear();
		}
	}

	public enum EventType { Repaint }
	public enum ScaleMode { StretchToFill }

	public class Event {
		public static Event current;
		public EventType type;
	}

	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() {}
		public GUIStyle(string name) { this.name = name; }
		// A style named in a string is the current skin's style of that name.
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
		public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUI.Record("Style", position, "", this); }
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle GetStyle(string styleName) {
			foreach (GUIStyle s in customStyles) if (s != null && s.name == styleName) return s;
			return new GUIStyle(styleName);
		}
	}

	public static class GUI {
		static GUISkin current, standard = new GUISkin();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		internal static Vector2? click;
		internal static string typed;

		public static Color color = Color.white;
		public static GUISkin skin { get { return current ?? standard; } set { current = value; } }

		public static void Label(Rect position, string text) { Record("Label", position, text, "label"); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }
		public static void Label(Rect position, Texture image) { Record("Label", position, Name(image), "label"); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, Name(image), style); }
		public static void Box(Rect position, string text) { Record("Box", position, text, "box"); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, Name(image), ""); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", position, Name(image), ""); }
		public static bool Button(Rect position, string text) { return Button(position, text, "button"); }

		// The host's click makes the first button whose rect holds it return true, once.
		public static bool Button(Rect position, string text, GUIStyle style) {
			Rect r = Record("Button", position, text, style);
			if (click.HasValue && r.Contains(click.Value)) {
				click = null;
				return true;
			}
			return false;
		}

		// What the host typed goes into the text field.
		public static string TextField(Rect position, string text) {
			if (typed != null) { text += typed; typed = null; }
			Record("TextField", position, text, "textfield");
			return text;
		}

		/// <summary>
		/// Groups only shift the rects of later records by the summed origins of the enclosing
		/// groups. Unity also clips a group's contents to its rect, which nothing here does.
		/// </summary>
		public static void BeginGroup(Rect position) {
			Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			groups.Push(new Vector2(o.x + position.x, o.y + position.y));
		}
		public static void EndGroup() { groups.Pop(); }

		static string Name(Texture t) { return t == null ? "" : t.name; }

		internal static Rect Record(string kind, Rect position, string text, GUIStyle style) {
			if (groups.Count > 0) { position.x += groups.Peek().x; position.y += groups.Peek().y; }
			Host.Shown.Add(new Host.Drawn { kind = kind, rect = position, text = text, style = style == null ? "" : style.name });
			return position;
		}

		internal static void EndFrame() {
			click = null;
			typed = null;
			groups.Clear();
		}
	}
}
