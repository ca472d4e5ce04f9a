// Stands in for UnityEngine.Object: name, "fake null" once destroyed, Destroy, Instantiate (copy of the object tree) and FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags { get; set; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.dead; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Like the engine: the object goes at the end of the frame (or t seconds later).
		public static void Destroy(Object obj, float t = 0f)
		{
			if ((object)obj != null && (obj as GameObject ?? (obj as Component)?.gameObject)?.asset != true) EngineHost.destroyQueue.Add((obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { EngineHost.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)g != null) g.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Found(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Found(typeof(T)).Cast<T>().ToArray(); }
		static IEnumerable<Object> Found(Type t)
		{
			return EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(t.IsInstanceOfType);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				Object c = (Object)original.MemberwiseClone();
				c.name = original.name + "(Clone)";
				return c;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			int mark = EngineHost.Suspend();
			try
			{
				GameObject copy = Copy(src, null, map);
				copy.name = src.name + "(Clone)";
				copy.transform.localPosition = src.transform.position;
				copy.transform.localRotation = src.transform.rotation;
				foreach (var kv in map)
					if (kv.Key is Component) EngineHost.CopyFields(kv.Key, kv.Value, map, 0);
			}
			finally { EngineHost.Resume(mark); }
			return map[original];
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			Transform s = g.transform;
			var c = new GameObject(g.name, s is RectTransform, EngineHost.assetDepth > 0) { tag = g.tag, layer = g.layer, self = g.self, placeholder = g.placeholder };
			Transform t = c.transform;
			map[g] = c;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if (t is RectTransform r) r.sizeDelta = ((RectTransform)s).sizeDelta;
			if ((object)parent != null) t.Link(parent);
			foreach (Component k in g.components.Skip(1).ToArray())
			{
				var n = (Component)EngineHost.New(k.GetType());
				if (n is Behaviour b) b.on = ((Behaviour)k).on;
				c.Attach(n);
				map[k] = n;
			}
			foreach (Transform ch in s.children.ToArray()) Copy(ch.gameObject, t, map);
			return c;
		}
	}
}
