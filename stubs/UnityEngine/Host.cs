// Stand-in for the Unity engine: the host's side. player/ and tests register the scene builder,
// step frames, inject input, read what was drawn, played and opened, and reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Each frame adds exactly this to Time.time, however much real time passed, unlike Unity,
		/// where frame times vary.
		/// </summary>
		public const float FrameTime = 1f / 32;
		public static readonly List<string> Reports = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> Drawn = new List<string>();
		public static event Action<string> Reported;
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> all = new List<Component>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string[] scenes = new string[0];
		static Action<string> builder;
		static string levelToLoad;
		static AsyncOperation loading;
		static bool building;
		static int frame, lastId;

		internal static Vector3 mouse;
		internal static bool down, up, key;
		internal static Touch[] touches = new Touch[0];
		static GameObject hovered, pressed;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int readyFrame;
			public float readyTime;
			public AsyncOperation operation;
		}

		// Clears the whole world, then loads the first scene through the builder.
		public static void Boot(string[] sceneNames, Action<string> sceneBuilder)
		{
			Reset();
			// The user's documents folder, where saves go, exists as on the platforms the game runs on.
			Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
			scenes = sceneNames;
			builder = sceneBuilder;
			LoadNow(scenes[0]);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) Remove(g);
			objects.Clear(); all.Clear(); pending.Clear(); doomed.Clear(); routines.Clear();
			Reports.Clear(); Errors.Clear(); Drawn.Clear();
			Time.time = 0; frame = 0; lastId = 0; QuitRequested = false;
			levelToLoad = null; loading = null; hovered = pressed = null;
			down = up = key = false; touches = new Touch[0];
			Application.loadedLevelName = string.Empty;
			AudioListener.volume = 1;
			// Seeded with 0 on every reset, so runs repeat, unlike Unity, which seeds differently
			// at each launch.
			Random.generator = new System.Random(0);
			Resources.Clear();
		}

		public static void Report(string line)
		{
			Reports.Add(line);
			if (Reported != null) Reported(line);
		}

		// ---- frames and input ----
		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			MouseEvents();
			Component[] live = all.ToArray();
			foreach (Component c in live)
				if (Live(c) && !c.started && c is MonoBehaviour) { c.started = true; Call(c, "Start"); }
			// FixedUpdate runs once a frame here, unlike Unity, which runs it on its own fixed
			// step, zero or more times a frame.
			foreach (Component c in live) if (Live(c) && c.started) Call(c, "FixedUpdate");
			foreach (Component c in live) if (Live(c) && c.started) Call(c, "Update");
			foreach (Routine r in routines.ToArray()) Resume(r);
			Drawn.Clear();
			// OnGUI runs once a frame, unlike Unity, which calls it once or more a frame, once for
			// each GUI event.
			foreach (Component c in live) if (Live(c) && c.started) Call(c, "OnGUI");
			foreach (Object o in doomed.ToArray()) Remove(o);
			doomed.Clear();
			all.RemoveAll(c => c.destroyed);
			if (levelToLoad != null) LoadNow(levelToLoad);
		}

		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime) && !QuitRequested; i++) Frame();
		}

		public static void Click(float x, float y)
		{
			mouse = new Vector3(x, y, 0);
			down = true; Frame(); down = false;
			up = true; Frame(); up = false;
		}

		// A finger pressed at x, y that rubs back and forth, then lifts.
		public static void Rub(float x, float y)
		{
			mouse = new Vector3(x, y, 0);
			touches = new[] { new Touch { phase = TouchPhase.Began } };
			down = true; Frame(); down = false;
			for (int i = 0; i < 12; i++)
			{
				float d = i % 2 == 0 ? -12 : 12;
				touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(d, d) } };
				Frame();
			}
			touches = new[] { new Touch { phase = TouchPhase.Ended } };
			up = true; Frame(); up = false;
			touches = new Touch[0];
		}

		public static void Key()
		{
			key = true; Frame(); key = false;
		}

		static void MouseEvents()
		{
			if (down)
			{
				GameObject hit = Hits(Camera.main == null ? Vector3.zero : Camera.main.ScreenPointToRay(mouse).origin).Select(c => c.gameObject).FirstOrDefault();
				// OnMouseEnter and OnMouseExit go out only on a press, unlike Unity, which sends
				// them as the pointer moves over colliders with no button down.
				if (hit != hovered)
				{
					Notify(hovered, "OnMouseExit");
					Notify(hit, "OnMouseEnter");
					hovered = hit;
				}
				pressed = hit;
				Notify(hit, "OnMouseDown");
			}
			if (up)
			{
				Notify(pressed, "OnMouseUp");
				pressed = null;
			}
		}

		static void Notify(GameObject g, string method)
		{
			if (g != null) Send(g, method, null, false, SendMessageOptions.DontRequireReceiver);
		}

		// The enabled box colliders of active objects whose world rectangle holds the point, nearest first.
		internal static List<BoxCollider> Hits(Vector3 point)
		{
			// A point test against each box's x-y rectangle that ignores its depth and rotation,
			// unlike Unity, whose raycasts hit 3D collider volumes.
			return all.OfType<BoxCollider>().Where(b => Live(b) && WorldRect(b).Contains(point))
				.OrderBy(b => b.transform.position.z).ToList();
		}

		static Rect WorldRect(BoxCollider box)
		{
			Vector3 s = box.transform.lossyScale, p = box.transform.position;
			float w = Math.Abs(box.size.x * s.x), h = Math.Abs(box.size.y * s.y);
			return new Rect(p.x - w / 2, p.y - h / 2, w, h);
		}

		// A collider's rectangle in screen pixels (origin bottom-left), seen by the main camera.
		public static Rect ScreenRect(BoxCollider box)
		{
			Rect w = WorldRect(box);
			Camera cam = Camera.main;
			float unit = Screen.height / (2 * (cam == null ? 2.88f : cam.orthographicSize));
			Vector3 c = cam == null ? Vector3.zero : cam.transform.position;
			return new Rect((w.x - c.x) * unit + Screen.width / 2f, (w.y - c.y) * unit + Screen.height / 2f, w.width * unit, w.height * unit);
		}

		// ---- objects ----
		internal static int Register(GameObject g)
		{
			objects.Add(g);
			return ++lastId;
		}

		public static IEnumerable<GameObject> Roots()
		{
			return objects.Where(g => g.transform.parent == null && !g.isAsset && !g.destroyed).ToList();
		}

		public static IEnumerable<GameObject> Children(GameObject g)
		{
			return g.transform.children.Select(t => t.gameObject).ToList();
		}

		public static int Id(GameObject g) { return g.id; }

		// An active object by name or instance id.
		public static GameObject Find(string nameOrId)
		{
			return objects.FirstOrDefault(g => g.activeInHierarchy && !g.isAsset && (g.name == nameOrId || g.id.ToString() == nameOrId));
		}

		// Marks an object and its children as an asset: outside every scene, never updated.
		public static GameObject MakeAsset(GameObject g)
		{
			g.isAsset = true;
			foreach (Transform t in g.transform.children) MakeAsset(t.gameObject);
			return g;
		}

		internal static GameObject Root(Object o)
		{
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			while (t.parent != null) t = t.parent;
			return t.gameObject;
		}

		internal static Object FindObject(Type type)
		{
			return all.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed && !c.go.isAsset && c.go.activeInHierarchy);
		}

		static bool Live(Component c)
		{
			return !c.destroyed && c.awoken && c.go.activeInHierarchy && !c.go.isAsset && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}

		static bool EnabledBehaviour(Component c)
		{
			return c is Behaviour && ((Behaviour)c).enabled;
		}

		internal static void Added(Component c)
		{
			all.Add(c);
			if (c.go.isAsset) return;
			if (building) pending.Add(c);
			else if (c.go.activeInHierarchy) Awaken(c);
		}

		static void Awaken(Component c)
		{
			c.awoken = true;
			Call(c, "Awake");
			if (!c.destroyed && EnabledBehaviour(c) && c.go.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void Activated(GameObject g, bool on)
		{
			if (building || g.isAsset) return;
			foreach (Component c in g.components.ToArray())
			{
				if (!on)
				{
					routines.RemoveAll(r => r.owner == c);
					if (c.awoken && EnabledBehaviour(c)) Call(c, "OnDisable");
				}
				else if (!c.awoken) Awaken(c);
				else if (EnabledBehaviour(c)) Call(c, "OnEnable");
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.active) Activated(t.gameObject, on);
		}

		internal static void Destroy(Object o)
		{
			if (o != null) doomed.Add(o);
		}

		static void Remove(Object o)
		{
			o.destroyed = true;
			Component c = o as Component;
			if ((object)c != null) { c.go.components.Remove(c); return; }
			GameObject g = (GameObject)o;
			objects.Remove(g);
			foreach (Component k in g.components) k.destroyed = true;
			foreach (Transform t in g.transform.children.ToArray()) Remove(t.gameObject);
			if ((object)g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		internal static Object Clone(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject copy = Copy(source, null, map, made);
			copy.name = source.name + "(Clone)";
			foreach (Component c in made)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Only references held directly in a field are redirected to the copy;
						// those inside lists or arrays still point at the original, unlike Unity's
						// Instantiate, which remaps them too.
						Object v = f.GetValue(c) as Object;
						if ((object)v != null && map.ContainsKey(v)) f.SetValue(c, map[v]);
					}
			foreach (Component c in made) Added(c);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject g = new GameObject(source.name);
			g.active = source.active;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localScale = source.transform.localScale;
			g.transform.localEulerAngles = source.transform.localEulerAngles;
			g.transform.parent = parent;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				// A shallow copy of every field, private and unserialized ones included, so lists
				// are shared between original and clone, unlike Unity, which copies serialized
				// fields and gives the clone its own lists.
				Component k = (Component)cloneMethod.Invoke(c, null);
				k.go = g; k.awoken = k.started = false;
				g.components.Add(k);
				map[c] = k;
				made.Add(k);
			}
			foreach (Transform t in source.transform.children) Copy(t.gameObject, g.transform, map, made);
			return g;
		}

		static readonly MethodInfo cloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// ---- levels ----
		internal static AsyncOperation RequestLevel(string name)
		{
			levelToLoad = name;
			return loading = new AsyncOperation();
		}

		static void LoadNow(string name)
		{
			levelToLoad = null;
			foreach (GameObject g in Roots().Where(g => !g.kept)) Remove(g);
			all.RemoveAll(c => c.destroyed);
			Resources.Clear();
			Application.loadedLevelName = name;
			building = true;
			try { builder(name); }
			finally { building = false; }
			Component[] made = pending.ToArray();
			pending.Clear();
			foreach (Component c in made)
				if (!c.destroyed && !c.awoken && !c.go.isAsset && c.go.activeInHierarchy) Awaken(c);
			foreach (Component c in all.ToArray())
				if (c is MonoBehaviour && c.awoken && !c.destroyed && c.go.activeInHierarchy) Call(c, "OnLevelWasLoaded", Array.IndexOf(scenes, name));
			if (loading != null) loading.isDone = true;
			loading = null;
			Report("level " + name);
		}

		// ---- messages ----
		internal static MethodInfo Method(Type type, string name, int arguments, Type argument = null)
		{
			string key = type.FullName + ":" + name + ":" + arguments + ":" + argument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments
						&& (argument == null || m.GetParameters()[0].ParameterType.IsAssignableFrom(argument)));
			return methods[key] = found;
		}

		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = Method(c.GetType(), name, value == null ? 0 : 1, value == null ? null : value.GetType());
			if (m == null) return false;
			Invoke(m, c, value == null ? null : new[] { value });
			return true;
		}

		internal static void Invoke(MethodInfo m, object target, object[] args)
		{
			try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Fail(e); }
		}

		static void Fail(Exception e)
		{
			Errors.Add("exception: " + e);
			Console.Error.WriteLine(e);
		}

		internal static void Send(GameObject g, string method, object value, bool withValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = withValue ? Method(b.GetType(), method, 1, value == null ? typeof(object) : value.GetType()) : null;
				if (m != null) Invoke(m, b, new[] { value });
				else if ((m = Method(b.GetType(), method, 0)) != null) Invoke(m, b, null);
				received |= m != null;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static void Broadcast(GameObject g, string method)
		{
			Send(g, method, null, false, SendMessageOptions.DontRequireReceiver);
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeInHierarchy) Broadcast(t.gameObject, method);
		}

		// ---- coroutines ----
		internal static Coroutine Run(MonoBehaviour owner, IEnumerator steps)
		{
			if (steps == null) return null;
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Resume(Routine r)
		{
			if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); return; }
			if (frame < r.readyFrame || Time.time < r.readyTime - 1e-4f || (r.operation != null && !r.operation.isDone)) return;
			Step(r);
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.steps.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			r.readyFrame = frame + 1;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.readyTime = wait == null ? 0 : Time.time + wait.seconds;
			r.operation = r.steps.Current as AsyncOperation;
		}
	}
}
