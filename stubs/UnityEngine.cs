// Stand-in for the game engine the port was written for (namespaces UnityEngine, UnityEngine.UI,
// UnityEngine.SceneManagement): only the members the project calls. No renderer, no audio output,
// no input device; the host drives it with Player.frame() once a frame and Input.setKey(key, down).
// Settings are read at each access: LF2B_DATA_DIR (persistentDataPath), LF2B_PLATFORM (platform), LF2B_NET ("0": NotReachable).
//
// Prefabs: Resources.Load<GameObject>("Prefabs/Name") reads Resources/Prefabs/Name.prefab.json, and
// Instantiate makes live objects of it. One object is
//   { "name": "Ranking", "active": true,
//     "components": [ { "type": "Home.RankingWindow", "<field>": <value>, ... }, ... ],
//     "children": [ <object>, ... ] }
// or { "name": "l0", "prefab": "Prefabs/Line" } (an instance of another prefab, renamed).
// "type" is a full type name, looked up in every loaded assembly; each object already has its
// (Rect)Transform. A field's value is set by the field's type:
//   string, number, bool           the plain value ("enabled": false, "text": "-----")
//   GameObject                     a path from the prefab root: "" (the root), "a", "a/b"
//   a component type               "a/b" (the field's type)
//   Sprite, Texture2D, AudioClip   a Resources path ("Image/okan0")
//   an array of the above          [ ..., ... ]
//   Button onClick                 "path:Type.method": a click calls that public method of the
//                                  component of that type on the object at path
// Fields are bound once the whole prefab is built, so any path in it can be named.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void Destroy(Object o) {
			GameObject g = o as GameObject;
			if (g != null) {
				g.transform.SetParent(null);
				g.kill();
			}
		}
		public static T Instantiate<T>(T original) where T : Object {
			return Instantiate(original, null);
		}
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return (T)(Object)Prefab.make(((GameObject)(Object)original).prefab, parent);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
		public T[] GetComponents<T>() where T : Component {
			return gameObject.GetComponents<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		internal JsonElement prefab;
		internal bool dead;
		private bool active = true;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }

		public GameObject(string name) : this(name, true) {}
		internal GameObject(string name, bool live) {
			this.name = name;
			transform = new RectTransform();
			transform.gameObject = this;
			comps.Add(transform);
			if (live) all.Add(this);
		}

		public static GameObject Find(string name) {
			foreach (GameObject g in all) {
				if (g.name == name && g.activeInHierarchy()) return g;
			}
			return null;
		}
		public void SetActive(bool value) {
			active = value;
		}
		public T GetComponent<T>() where T : Component {
			return (T)get(typeof(T));
		}
		public T[] GetComponents<T>() where T : Component {
			List<T> l = new List<T>();
			foreach (Component c in comps) {
				if (c is T) l.Add((T)c);
			}
			return l.ToArray();
		}
		public T AddComponent<T>() where T : Component {
			return (T)add(typeof(T));
		}

		internal Component get(Type t) {
			foreach (Component c in comps) {
				if (t.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		internal Component add(Type t) {
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			comps.Add(c);
			return c;
		}
		internal bool activeInHierarchy() {
			return active && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy());
		}
		internal void kill() {
			dead = true;
			all.Remove(this);
			foreach (Transform c in transform.children) c.gameObject.kill();
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		private Transform up;
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return up; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p) {
			if (up != null) up.children.Remove(this);
			up = p;
			if (p != null) p.children.Add(this);
		}
		public Transform GetChild(int index) {
			return children[index];
		}
		/// <summary>A child by name, or by a path "a/b"; "" is this transform. Null when missing.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/')) {
				if (n.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.children) {
					if (c.gameObject.name == n) { found = c; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) {
			return Find(name);
		}
	}

	/// <summary>Every object's transform is one (as on a UI canvas).</summary>
	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	public class Canvas : Behaviour {}
	public class Font : Object {}

	public class Texture2D : Object {
		public int width;
		public int height;
	}

	public class Sprite : Object {
		public Texture2D texture;
	}

	public class TextAsset : Object {
		internal string file;
		public string text { get { return File.ReadAllText(file); } }
	}

	public class AudioClip : Object {}

	/// <summary>Plays nothing: keeps the clip, volume and loop it was given and whether it plays.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() {
			isPlaying = true;
		}
		public void Stop() {
			isPlaying = false;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x; this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	}

	public enum KeyCode {
		Return = 13, Hash = 35, Asterisk = 42,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3,
		Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7,
	}

	public enum DeviceOrientation { Portrait = 1 }

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	/// <summary>Key state the host sets; a change shows for the next frame (GetKeyDown/GetKeyUp).</summary>
	public static class Input {
		private static List<KeyCode> held = new List<KeyCode>();
		private static List<KeyCode> down = new List<KeyCode>();
		private static List<KeyCode> up = new List<KeyCode>();

		public static void setKey(KeyCode key, bool isDown) {
			if (isDown && !held.Contains(key)) {
				held.Add(key);
				down.Add(key);
			} else if (!isDown && held.Contains(key)) {
				held.Remove(key);
				up.Add(key);
			}
		}
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		internal static void advance() {
			down.Clear();
			up.Clear();
		}
		internal static void clear() {
			held.Clear();
			advance();
		}
	}

	public static class Application {
		/// <summary>Set by Quit; the host ends the program when it sees it.</summary>
		public static bool quitRequested;
		/// <summary>The last URL OpenURL was given, for the host to print.</summary>
		public static string openedURL;

		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("LF2B_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LF2b");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static RuntimePlatform platform {
			get {
				string p = Environment.GetEnvironmentVariable("LF2B_PLATFORM");
				return string.IsNullOrEmpty(p) ? RuntimePlatform.WindowsPlayer : Enum.Parse<RuntimePlatform>(p);
			}
		}
		public static NetworkReachability internetReachability {
			get {
				return Environment.GetEnvironmentVariable("LF2B_NET") == "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
		public static void Quit() {
			quitRequested = true;
		}
		public static void OpenURL(string url) {
			openedURL = url;
		}
	}

	public static class Time {
		public static float deltaTime { get { return 1f / 30; } }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Mathf {
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Abs(float value) { return Math.Abs(value); }
	}

	public class Random {
		private static System.Random r = new System.Random();
		public static float Range(float min, float max) { return min + (float)r.NextDouble() * (max - min); }
		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return r.Next(min, max); }
	}

	public static class Resources {
		/// <summary>The file Resources/path.* beside the program, or null.</summary>
		public static T Load<T>(string path) where T : Object {
			return (T)load(path, typeof(T));
		}

		internal static Object load(string path, Type t) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
			Array.Sort(files);
			foreach (string f in files) {
				bool prefab = f.EndsWith(".prefab.json");
				bool image = f.EndsWith(".png") || f.EndsWith(".gif");
				if (t == typeof(GameObject) ? !prefab : (t == typeof(Texture2D) || t == typeof(Sprite)) && !image) continue;
				Object o;
				if (t == typeof(GameObject)) {
					GameObject g = new GameObject(null, false);
					g.prefab = JsonSerializer.Deserialize<JsonElement>(File.ReadAllText(f));
					o = g;
				} else if (t == typeof(Texture2D) || t == typeof(Sprite)) {
					byte[] h = new byte[24];
					using (FileStream s = File.OpenRead(f)) s.ReadExactly(h, 0, 24);
					Texture2D tex = new Texture2D();
					if (f.EndsWith(".png")) {
						tex.width = h[16] << 24 | h[17] << 16 | h[18] << 8 | h[19];
						tex.height = h[20] << 24 | h[21] << 16 | h[22] << 8 | h[23];
					} else {
						tex.width = h[6] | h[7] << 8;
						tex.height = h[8] | h[9] << 8;
					}
					o = tex;
					if (t == typeof(Sprite)) {
						Sprite sp = new Sprite();
						sp.texture = tex;
						o = sp;
					}
				} else if (t == typeof(TextAsset)) {
					TextAsset a = new TextAsset();
					a.file = f;
					o = a;
				} else {
					o = (Object)Activator.CreateInstance(t);
				}
				o.name = Path.GetFileName(path);
				return o;
			}
			return null;
		}
	}

	/// <summary>Builds live objects from a prefab's JSON (format at the top of this file).</summary>
	internal static class Prefab {
		internal static GameObject make(JsonElement j, Transform parent) {
			List<Component> comps = new List<Component>();
			List<JsonElement> specs = new List<JsonElement>();
			GameObject root = tree(j, parent, comps, specs);
			for (int i = 0; i < comps.Count; i++) {
				foreach (JsonProperty p in specs[i].EnumerateObject()) {
					if (p.Name == "type") continue;
					FieldInfo f = comps[i].GetType().GetField(p.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
					f.SetValue(comps[i], value(p.Value, f.FieldType, root.transform));
				}
			}
			return root;
		}

		private static GameObject tree(JsonElement j, Transform parent, List<Component> comps, List<JsonElement> specs) {
			JsonElement v;
			GameObject g;
			if (j.TryGetProperty("prefab", out v)) {
				g = make(Resources.Load<GameObject>(v.GetString()).prefab, parent);
			} else {
				g = new GameObject(null);
				g.transform.SetParent(parent);
				if (j.TryGetProperty("components", out v)) {
					foreach (JsonElement c in v.EnumerateArray()) {
						comps.Add(g.add(type(c.GetProperty("type").GetString())));
						specs.Add(c);
					}
				}
				if (j.TryGetProperty("children", out v)) {
					foreach (JsonElement c in v.EnumerateArray()) tree(c, g.transform, comps, specs);
				}
			}
			if (j.TryGetProperty("name", out v)) g.name = v.GetString();
			if (j.TryGetProperty("active", out v)) g.SetActive(v.GetBoolean());
			return g;
		}

		private static object value(JsonElement v, Type t, Transform root) {
			if (t.IsArray) {
				Array a = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray()) a.SetValue(value(e, t.GetElementType(), root), i++);
				return a;
			}
			if (v.ValueKind != JsonValueKind.String || t == typeof(string)) return v.Deserialize(t);
			string s = v.GetString();
			int colon = s.IndexOf(':');
			string path = colon < 0 ? s : s.Substring(0, colon);
			if (t == typeof(UI.Button.ButtonClickedEvent)) {
				int dot = s.LastIndexOf('.');
				Component target = root.Find(path).gameObject.get(type(s.Substring(colon + 1, dot - colon - 1)));
				MethodInfo m = target.GetType().GetMethod(s.Substring(dot + 1));
				UI.Button.ButtonClickedEvent e = new UI.Button.ButtonClickedEvent();
				e.AddListener(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null));
				return e;
			}
			if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)) return Resources.load(s, t);
			GameObject g = root.Find(path).gameObject;
			if (t == typeof(GameObject)) return g;
			return g.get(t);
		}

		private static Type type(string name) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			throw new TypeLoadException(name);
		}
	}

	/// <summary>What the engine's player does each frame, as calls the host makes.</summary>
	public static class Player {
		/// <summary>Start (once, on the first frame it is enabled) then Update of every enabled
		/// MonoBehaviour on an active object, then the key changes are spent.</summary>
		public static void frame() {
			List<MonoBehaviour> bs = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.all.ToArray()) {
				foreach (Component c in g.comps) {
					if (c is MonoBehaviour) bs.Add((MonoBehaviour)c);
				}
			}
			foreach (MonoBehaviour b in bs) {
				if (!b.started && runs(b)) {
					b.started = true;
					call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in bs) {
				if (b.started && runs(b)) call(b, "Update");
			}
			Input.advance();
		}

		/// <summary>Destroys every object and forgets the keys, the quit and the opened URL.</summary>
		public static void reset() {
			foreach (GameObject g in GameObject.all.ToArray()) g.kill();
			Input.clear();
			Application.quitRequested = false;
			Application.openedURL = null;
		}

		private static bool runs(MonoBehaviour b) {
			return b.enabled && b.gameObject.activeInHierarchy();
		}
		private static void call(MonoBehaviour b, string name) {
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
			if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = string.Empty;
	}

	public class InputField : MonoBehaviour {
		/// <summary>What the player typed; the host types by setting it.</summary>
		public string text = string.Empty;
	}

	public class Image : MonoBehaviour {
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
	}

	public class Button : MonoBehaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			private List<Action> calls = new List<Action>();
			public void AddListener(Action call) {
				calls.Add(call);
			}
			/// <summary>A click: the host presses the button by calling this.</summary>
			public void Invoke() {
				foreach (Action a in calls) a();
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	/// <summary>Only so that `using UnityEngine.SceneManagement;` compiles; nothing of it is called.</summary>
	public static class SceneManager {}
}
