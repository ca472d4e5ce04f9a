// The headless frame loop in place of the engine's player loop: scene objects, messages, coroutines, deferred destroy, level loads and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float Step = 1f / 30f;
		public static Action<string> LogSink = Console.WriteLine;
		public static string SaveDir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save";
		public static bool QuitRequested;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), pending = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
		internal static int suspend, assetDepth, level, pendingLevel = -1;
		internal static float levelTime;
		internal static bool late;
		static Action<int> sceneBuilder;
		static string[] sceneNames = new string[0];
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// Clears every object, the clock, keys, loaded assets and prefs (unsaved prefs are lost, as when a process is killed).
		public static void Reset(string saveDir = null)
		{
			foreach (GameObject g in objects) { g.dead = true; foreach (Component c in g.components) c.dead = true; }
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			pending = new List<MonoBehaviour>();
			coroutines = new List<Coroutine>();
			destroyQueue = new List<(Object, float)>();
			prefabs = new Dictionary<string, Func<GameObject>>();
			held.Clear(); down.Clear(); up.Clear(); tapped.Clear();
			suspend = assetDepth = level = 0;
			pendingLevel = -1;
			levelTime = 0f;
			late = QuitRequested = false;
			Time.time = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			sceneBuilder = null;
			sceneNames = new string[0];
			Resources.cache = new Dictionary<string, Object>();
			PrefsFile.open = new Dictionary<string, PrefsFile>();
			SaveDir = saveDir ?? Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save";
		}

		// What the engine does on quit: prefs are written.
		public static void Shutdown() { PrefsFile.SaveAll(); }

		public static void SetScenes(Action<int> build, params string[] names) { sceneBuilder = build; sceneNames = names; }
		public static string SceneName(int index) { return index < sceneNames.Length ? sceneNames[index] : ""; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
		public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.dead); }

		// Press: down this frame, released the next. Hold/Release: down until released.
		public static void Press(KeyCode k) { Hold(k); tapped.Add(k); }
		public static void Hold(KeyCode k) { held.Add(k); down.Add(k); }
		public static void Release(KeyCode k) { held.Remove(k); up.Add(k); }

		// Destroys the scene (all but DontDestroyOnLoad roots), builds the level with the registered builder, then Awake.
		public static void LoadLevelNow(int index)
		{
			int mark = Suspend();
			try
			{
				foreach (GameObject g in Live().Where(g => (object)g.transform._parent == null && !g.keep).ToList()) DestroyNow(g);
				level = index;
				levelTime = Time.time;
				sceneBuilder?.Invoke(index);
			}
			finally { Resume(mark); }
		}

		public static void RunFrame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started || !b.running) continue;
				b.started = true;
				if (Send(b, "Start") is IEnumerator r) b.StartCoroutine(r);
			}
			Triggers.Step();
			int n = behaviours.Count;
			for (int i = 0; i < n; i++) if (behaviours[i].started && behaviours[i].running) Send(behaviours[i], "Update");
			StepCoroutines(false);
			foreach (Animator a in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).Where(a => a.enabled).ToList()) a.Step(Step);
			for (int i = 0; i < n; i++) if (behaviours[i].started && behaviours[i].running) Send(behaviours[i], "LateUpdate");
			late = true;
			StepCoroutines(true);
			late = false;
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadLevelNow(l); }
			objects.RemoveAll(g => g.dead);
			behaviours.RemoveAll(b => b.dead);
			coroutines.RemoveAll(c => c.done);
			down.Clear();
			up.Clear();
			foreach (KeyCode k in tapped) Release(k);
			tapped.Clear();
		}

		static void StepCoroutines(bool end)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.dead || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready(end)) c.Step();
			}
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.dead || o is Transform) return;
			o.dead = true;
			if (o is GameObject g)
			{
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in g.components) { c.dead = true; (c as MonoBehaviour)?.Refresh(); }
				g.transform.Link(null);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				(c as MonoBehaviour)?.Refresh();
			}
		}

		// While suspended (scene build, Instantiate) Awake/OnEnable wait; Resume runs them in creation order.
		internal static int Suspend() { suspend++; return pending.Count; }
		internal static void Resume(int mark)
		{
			if (--suspend > 0) return;
			for (int i = mark; i < pending.Count; i++) pending[i].Refresh();
			pending.RemoveRange(mark, pending.Count - mark);
		}

		// Calls a message (private or public, declared on the type or a base); an exception is logged and the loop goes on.
		internal static object Send(object target, string message, params object[] args)
		{
			Type t = target.GetType();
			if (!messages.TryGetValue((t, message), out MethodInfo m))
			{
				Type[] types = args.Select(a => a.GetType()).ToArray();
				for (Type k = t; m == null && k != null; k = k.BaseType)
					m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
				messages[(t, message)] = m;
			}
			try { return m?.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		internal static void LogException(Exception e)
		{
			Debug.Log("Exception: " + string.Join("\n", e.ToString().Split('\n').Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_"))));
		}

		public static GameObject NewPlaceholder(string name, Transform parent, bool asset)
		{
			var g = new GameObject(name, true, asset) { placeholder = true };
			if ((object)parent != null) g.transform.Link(parent);
			return g;
		}

		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static Type Concrete(Type t)
		{
			return !t.IsAbstract ? t : typeof(Object).Assembly.GetTypes().FirstOrDefault(k => !k.IsAbstract && t.IsAssignableFrom(k));
		}

		// An engine component a placeholder may give blank (not a transform, not a bare base class).
		internal static Type Blankable(Type t)
		{
			return t.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t)
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) ? Concrete(t) : null;
		}

		internal static Type GameType(string name, Type baseType)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityStubs"))
				.SelectMany(a => a.GetTypes()).FirstOrDefault(k => k.Name == name && baseType.IsAssignableFrom(k));
		}

		static readonly HashSet<Type> core = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(RectTransform) };

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && !core.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
		}

		// The fields the engine serializes: public or [SerializeField], not [NonSerialized], of a serializable type, base classes included.
		public static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			return Fields(t).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType));
		}

		public static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(AnimationCurve)
				|| t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
		}

		// Instantiate's field copy: references into the copied tree go to the copies; arrays, lists and serializable classes are copied.
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			Type t = from.GetType();
			foreach (FieldInfo f in t.Assembly == typeof(Object).Assembly ? Fields(t) : SerializedFields(t))
				f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v is ValueType || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			Type t = v.GetType();
			if (v is IList l && t.IsGenericType)
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (object e in l) r.Add(CopyValue(e, map, depth));
				return r;
			}
			if (depth > 8 || !Serializable(t)) return v;
			object n = New(t);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
