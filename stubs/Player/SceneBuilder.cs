// Builds scenes and prefabs from their tables (Obj), then fills every serialized field left empty with a placeholder or the scene's instance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// One named object of a table: children, active flag, tag, script components and their inspector values.
public sealed class Obj
{
	public readonly string Name;
	public bool Active = true;
	public string Tag = "Untagged";
	public readonly List<Obj> Children = new List<Obj>();
	internal readonly List<(Type type, Action<Component> set)> Comps = new List<(Type, Action<Component>)>();

	public Obj(string name, params Obj[] children) { Name = name; Children.AddRange(children); }
	public Obj With<T>(Action<T> set = null) where T : Component { Comps.Add((typeof(T), c => set?.Invoke((T)c))); return this; }
	public Obj Off() { Active = false; return this; }
	public Obj Tagged(string tag) { Tag = tag; return this; }
}

public static class SceneBuilder
{
	static readonly Assembly game = typeof(GameController).Assembly;
	static List<GameObject> built = new List<GameObject>();

	// For inspector lambdas: a built object by path ("Root/Child"), or a component of one.
	public static GameObject Go(string path) { return built.FirstOrDefault(g => g.Path() == path); }
	public static T Get<T>(string path) where T : Component { return Go(path)?.GetComponents<T>().FirstOrDefault(); }

	// Returns the first root (a prefab's object).
	public static GameObject Build(IEnumerable<Obj> roots)
	{
		List<GameObject> outer = built;
		built = new List<GameObject>();
		try
		{
			var sets = new List<(Component, Action<Component>)>();
			GameObject first = null;
			foreach (Obj r in roots) { GameObject g = Make(r, null, sets); first = first ?? g; }
			foreach (var (c, set) in sets) set(c);
			foreach (GameObject g in built.ToList())
				foreach (Component c in g.components.ToList())
					if (c.GetType().Assembly == game) Fill(c, c.GetType().GetField("RootGO")?.GetValue(c) as GameObject ?? g, "", 0);
			return first;
		}
		finally { built = outer; }
	}

	static GameObject Make(Obj o, Transform parent, List<(Component, Action<Component>)> sets)
	{
		GameObject g = EngineHost.NewPlaceholder(o.Name, parent, EngineHost.assetDepth > 0);
		g.tag = o.Tag;
		g.self = o.Active;
		built.Add(g);
		foreach (var (t, set) in o.Comps) sets.Add((g.AddComponent(t), set));
		foreach (Obj c in o.Children) Make(c, g.transform, sets);
		return g;
	}

	static void Fill(object o, GameObject g, string prefix, int depth)
	{
		foreach (FieldInfo f in EngineHost.SerializedFields(o.GetType()))
		{
			Type t = f.FieldType;
			if (typeof(Object).IsAssignableFrom(t) && f.IsDefined(typeof(HideInInspector), false)) continue;
			string n = prefix + f.Name;
			object v = f.GetValue(o);
			if (t.IsArray || t.IsGenericType)
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var list = (IList)(v ?? (t.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(t)));
				for (int i = 0; i < list.Count; i++) list[i] = Value(list[i], et, g, n + "_" + i, depth, true);
				f.SetValue(o, list);
			}
			else f.SetValue(o, Value(v, t, g, n, depth, false));
		}
	}

	static object Value(object v, Type t, GameObject g, string n, int depth, bool element)
	{
		if (v is Object u ? (bool)u : v != null)
		{
			if (!(v is Object) && v.GetType().Assembly == game && !t.IsValueType && depth < 4) Fill(v, g, n + ".", depth + 1);
			return v;
		}
		if (t == typeof(string)) return "";
		// A child that the table names after the field stands for it; else a blank placeholder.
		GameObject named = built.FirstOrDefault(b => b.transform.parent == g.transform && b.name == n);
		if (t == typeof(GameObject)) return named ?? EngineHost.NewPlaceholder(n, g.transform, g.asset);
		if (typeof(Object).IsAssignableFrom(t))
		{
			if (t.Assembly == game) return element || !typeof(Component).IsAssignableFrom(t) ? null : built.SelectMany(b => b.components).FirstOrDefault(t.IsInstanceOfType);
			if (typeof(Component).IsAssignableFrom(t))
				return typeof(Transform).IsAssignableFrom(t) || EngineHost.Blankable(t) != null ? (named ?? EngineHost.NewPlaceholder(n, g.transform, g.asset)).GetComponent(t) : null;
			Type k = EngineHost.Concrete(t);
			if (k == null || t == typeof(Object)) return null;
			var a = (Object)EngineHost.New(k);
			a.name = n;
			return a;
		}
		if (t.IsClass && EngineHost.Serializable(t) && t.GetConstructor(Type.EmptyTypes) != null)
		{
			object x = Activator.CreateInstance(t);
			if (t.Assembly == game && depth < 4) Fill(x, g, n + ".", depth + 1);
			return x;
		}
		return v;
	}
}
