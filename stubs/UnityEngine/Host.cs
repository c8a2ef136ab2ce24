// Plain stand-in for the Unity engine (not Unity): the player loop, the scene table, coroutines and messages,
// driven by a host program (the example, or the tests) one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		// One line drawn by OnGUI: kind, rect, text or texture name, style.
		public class Drawn {
			public string kind, text, style;
			public Rect rect;
			public override string ToString() { return kind + " " + rect + " \"" + (text ?? "").Replace("\n", "\\n") + "\" " + style; }
		}

		internal class Routine {
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float waitUntil;
		}

		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static readonly List<Drawn> Shown = new List<Drawn>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static Action<Exception> OnError = e => Console.Error.WriteLine("Exception: " + e);

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> coroutines = new List<Routine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static bool building;
		internal static int pendingLoad = -1;
		static float fixedTime;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// A prefab: an object kept out of the scene, to be instantiated.
		public static GameObject Prefab(string name) {
			GameObject go = new GameObject(name);
			go.asset = true;
			objects.Remove(go);
			return go;
		}

		// Everything goes, kept objects too; time, input and the screen start over.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) Destroyed(go);
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingLoad = -1;
			Errors.Clear();
			Shown.Clear();
			Time.Reset();
			Input.EndFrame();
			Input.held.Clear();
			GUI.EndFrame();
			PlayerPrefs.Reload();
			Physics.contacts.Clear();
			fixedTime = 0;
		}

		public static void Load(int level) {
			if (!Scenes.ContainsKey(level)) throw new ArgumentException("No scene " + level);
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.root.gameObject.keep) Destroyed(go);
			objects.RemoveAll(go => go.destroyed);
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try { Scenes[level](); } finally { building = false; }
			foreach (GameObject go in objects.ToArray()) if (go.live) Awaken(go);
		}

		public static void Frame() {
			Time.Advance();
			ForEachBehaviour(b => { if (!b.started) { b.started = true; Call(b, "Start", null); } });
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime * 0.999f) {
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				SendAll("FixedUpdate");
				Physics.Step();
				Time.inFixedStep = false;
			}
			SendAll("Update");
			foreach (GameObject go in objects.ToArray()) {
				Animation a = go.live ? go.GetComponent<Animation>() : null;
				if (a != null && a.enabled) a.Step(Time.deltaTime);
			}
			StepCoroutines();
			SendAll("LateUpdate");
			Shown.Clear();
			// OnGUI runs once a frame here, with only a Repaint event; Unity calls it several
			// times a frame, for layout, repaint and each input event.
			Event.current = new Event { type = EventType.Repaint };
			SendAll("OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			foreach (Object d in pendingDestroy.ToArray()) DestroyNow(d);
			pendingDestroy.Clear();
			if (pendingLoad >= 0) {
				int level = pendingLoad;
				pendingLoad = -1;
				Load(level);
			}
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		internal static GameObject Find(Predicate<GameObject> match) {
			foreach (GameObject go in objects) if (go.live && match(go)) return go;
			return null;
		}

		static void ForEachBehaviour(Action<MonoBehaviour> action) {
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.enabled && !b.destroyed && go.live) action(b);
		}

		static void SendAll(string message) { ForEachBehaviour(b => { if (b.started) Call(b, message, null); }); }

		internal static void Awake(Component c) {
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake", null);
		}

		internal static void Awaken(GameObject go) {
			foreach (Component c in go.components.ToArray()) if (go.live) Awake(c);
			foreach (Transform child in go.transform) if (child.gameObject.live) Awaken(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return methods[key] = found;
		}

		// Calls a message by name on one component; false when it has no such method.
		internal static bool Call(Component c, string name, object arg) {
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try {
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator routine && c is MonoBehaviour b) StartCoroutine(b, routine, name);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
			return true;
		}

		internal static void Report(Exception e) {
			Errors.Add(e);
			OnError?.Invoke(e);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method) {
			Routine r = new Routine { owner = owner, method = method, routine = routine };
			coroutines.Add(r);
			Resume(r);
			// The returned handle is empty: a routine that yields it waits one frame in this stub,
			// whereas Unity waits until the started coroutine finishes.
			return new Coroutine();
		}

		static void StepCoroutines() {
			foreach (Routine r in coroutines.ToArray()) {
				if (!coroutines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) coroutines.Remove(r);
				else if (Time.time >= r.waitUntil) Resume(r);
			}
		}

		// Runs to the next yield: null waits a frame, WaitForSeconds waits on scaled time.
		static void Resume(Routine r) {
			bool more;
			try { more = r.routine.MoveNext(); } catch (Exception e) { Report(e); more = false; }
			if (!more) coroutines.Remove(r);
			else r.waitUntil = r.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			if (obj is GameObject go) {
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				Destroyed(go);
				objects.Remove(go);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		static void Destroyed(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) { Destroyed(child.gameObject); objects.Remove(child.gameObject); }
		}

		// Instantiate: the object and its children, the components' fields copied, references into the
		// copied hierarchy pointed at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) { Object copy = original.Copy(); copy.name = original.name + "(Clone)"; return copy; }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (Object o in map.Values) {
				if (!(o is Component c) || c is Transform) continue;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v is Object ov && map.TryGetValue(ov, out Object mapped)) f.SetValue(c, mapped);
						else if (v is Array a && !(v is string)) {
							Array copy = (Array)a.Clone();
							for (int i = 0; i < copy.Length; i++)
								if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
							f.SetValue(c, copy);
						}
					}
				c.OnClone();
			}
			if (!building) Awaken(clone);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)c.Copy();
				copy.gameObject = go;
				copy.awoken = copy.started = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// The host's input for the next frame.
		public static void Press(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }
		public static void Touch(Vector2 position, TouchPhase phase) { Input.touchList.Add(new Touch { position = position, phase = phase }); }
		public static void Click(Vector2 point) { GUI.click = point; }
		public static void Type(string text) { GUI.typed = text; }
	}
}
