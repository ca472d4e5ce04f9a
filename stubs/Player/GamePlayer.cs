// The host's side for tests and the console: starts the game fresh, runs frames, delivers keys and button calls, reads texts and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GamePlayer
{
	static readonly Assembly game = typeof(GameController).Assembly, engine = typeof(Object).Assembly;
	public readonly List<string> Log = new List<string>();
	public int? Seed; // tests: the same random numbers every run
	int read;

	// A fresh game as in a new process: engine and static state reset, scene 0 built and its first frame run.
	public void Start(string saveFolder)
	{
		EngineHost.Reset();
		ResetStatics(game);
		ResetStatics(engine);
		EngineHost.Reset(saveFolder);
		if (Seed.HasValue) UnityEngine.Random.InitState(Seed.Value);
		EngineHost.LogSink = Log.Add;
		EngineHost.SetScenes(i => SceneBuilder.Build(SceneTables.Scene(i)), SceneTables.Names);
		foreach (var p in SceneTables.Prefabs)
		{
			Func<Obj> table = p.Value;
			EngineHost.RegisterPrefab(p.Key, () => SceneBuilder.Build(new[] { table() }));
		}
		EngineHost.LoadLevelNow(0);
		EngineHost.RunFrame();
	}

	static void ResetStatics(Assembly a)
	{
		foreach (Type t in a.GetTypes())
		{
			if (t.ContainsGenericParameters || t.FullName.Contains('<')) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			// TypeInitializer.Invoke does nothing once the type is initialised, so the static constructor is called from emitted code.
			var dm = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = dm.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			dm.Invoke(null, null);
		}
	}

	// As the engine on quit: prefs are written.
	public void Stop() { EngineHost.Shutdown(); }

	public bool Quit { get { return EngineHost.QuitRequested; } }

	public string TakeLog()
	{
		string s = string.Join("\n", Log.Skip(read));
		read = Log.Count;
		return s;
	}

	public void Frames(int n) { for (int i = 0; i < n && !Quit; i++) EngineHost.RunFrame(); }
	public void Key(string key) { EngineHost.Press(ParseKey(key)); Frames(2); }
	public void Hold(string key) { EngineHost.Hold(ParseKey(key)); }
	public void Release(string key) { EngineHost.Release(ParseKey(key)); }
	static KeyCode ParseKey(string key) { return (KeyCode)Enum.Parse(typeof(KeyCode), key, true); }

	// The live component of a type (one on an active object first, inactive ones too); the first live object at a path.
	public T Find<T>() { return FindAll<T>().FirstOrDefault(); }
	public IEnumerable<T> FindAll<T>()
	{
		return EngineHost.Live().OrderBy(g => g.activeInHierarchy ? 0 : 1).SelectMany(g => g.components).OfType<T>();
	}
	public GameObject Go(string path) { return EngineHost.Live().FirstOrDefault(g => g.Path() == path); }

	// The object at a path that the user can reach, active ones first; index counts among objects of the same path.
	GameObject Reach(string path, int index = 0)
	{
		return EngineHost.Live().Where(g => g.Path() == path).OrderBy(g => g.activeInHierarchy ? 0 : 1).ElementAtOrDefault(index) ?? throw new ArgumentException("no object " + path);
	}

	// A pointer pressed and released on the object at the path: its event triggers' down, up and click entries run.
	public void Click(string path, int index = 0)
	{
		foreach (EventTrigger t in Reach(path, index).GetComponents<EventTrigger>())
			foreach (EventTriggerType e in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick }) t.Invoke(e);
	}

	// A widget set by the user: a slider's value, a toggle's state or a colour picker's "r,g,b"; its change event runs.
	public void Set(string path, string value)
	{
		GameObject g = Reach(path);
		if (g.GetComponents<Slider>().FirstOrDefault() is Slider s)
		{
			s.value = float.Parse(value, CultureInfo.InvariantCulture);
			s.onValueChanged.Invoke(s.value);
		}
		else if (g.GetComponents<Toggle>().FirstOrDefault() is Toggle t)
		{
			t.isOn = bool.Parse(value);
			t.onValueChanged.Invoke(t.isOn);
		}
		else
		{
			float[] c = value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			(g.GetComponents<ColorPicker>().FirstOrDefault() ?? throw new ArgumentException("no slider, toggle or colour picker at " + path)).pickedColor = new Color(c[0], c[1], c[2]);
		}
	}

	// A public method of the live component of that type, or a public static one; arguments parsed to the parameter types.
	public object Call(string typeDotMethod, params string[] args)
	{
		int dot = typeDotMethod.LastIndexOf('.');
		string tn = typeDotMethod.Substring(0, dot), mn = typeDotMethod.Substring(dot + 1);
		Type type = game.GetTypes().Concat(engine.GetTypes()).FirstOrDefault(t => t.Name == tn || t.FullName == tn)
			?? throw new ArgumentException("no type " + tn);
		object target = FindAll<Component>().FirstOrDefault(type.IsInstanceOfType);
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.Where(x => x.Name == mn && x.GetParameters().Length == args.Length && (x.IsStatic || target != null))
			.OrderBy(x => x.IsStatic).FirstOrDefault() ?? throw new ArgumentException("no method " + typeDotMethod + " with " + args.Length + " arguments" + (target == null ? " on a live object" : ""));
		object[] vals = m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
		try { return m.Invoke(m.IsStatic ? null : target, vals); }
		catch (TargetInvocationException e) { EngineHost.LogException(e.InnerException); return null; }
	}

	static object Parse(string s, Type t)
	{
		return t == typeof(string) ? s : t.IsEnum ? Enum.Parse(t, s, true) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// What the screen shows: every active Text with its object path.
	public List<string> Texts()
	{
		return EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>())
			.Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.gameObject.Path() + ": " + t.text.Replace("\n", "\\n")).ToList();
	}

	// One command line; returns the log it caused and its answer.
	public string Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		var answer = new List<string>();
		try
		{
			switch (w.FirstOrDefault())
			{
				case null: break;
				case "frames": Frames(int.Parse(w[1])); break;
				case "key": Key(w[1]); break;
				case "hold": Hold(w[1]); break;
				case "release": Release(w[1]); break;
				case "call":
					object r = Call(w[1], w.Skip(2).ToArray());
					if (r != null) answer.Add(r.ToString());
					break;
				case "click":
					int n = 0;
					bool indexed = w.Length > 2 && int.TryParse(w[w.Length - 1], out n);
					Click(string.Join(" ", w.Skip(1).Take(w.Length - (indexed ? 2 : 1))), n);
					break;
				case "set": Set(string.Join(" ", w.Skip(1).Take(w.Length - 2)), w[w.Length - 1]); break;
				case "texts": answer.AddRange(Texts()); break;
				case "scene": answer.Add(Application.loadedLevel + " " + Application.loadedLevelName); break;
				case "quit": EngineHost.QuitRequested = true; break;
				default: answer.Add("unknown command: " + line); break;
			}
		}
		catch (Exception e) { answer.Add("error: " + e.Message); }
		string log = TakeLog();
		return string.Join("\n", (log.Length > 0 ? new[] { log } : new string[0]).Concat(answer));
	}
}
