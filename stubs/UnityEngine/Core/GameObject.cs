// Stands in for UnityEngine.GameObject: components, active flags, tag, layer and the scene lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, keep, placeholder, asset;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name = "New Game Object", params Type[] components) : this(name, components.Contains(typeof(RectTransform)), EngineHost.assetDepth > 0)
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, bool rect, bool asset)
		{
			this.name = name;
			this.asset = asset;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asset) EngineHost.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && ((object)transform._parent == null || transform._parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Refresh();
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in GetComponentsInChildren<Transform>(true)) t.gameObject.self = state;
			Refresh();
		}

		internal void Refresh()
		{
			foreach (Component c in components.ToArray()) (c as MonoBehaviour)?.Refresh();
			foreach (Transform t in transform.children.ToArray()) t.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			var c = (Component)EngineHost.New(componentType);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m && !asset)
			{
				EngineHost.behaviours.Add(m);
				m.Refresh();
			}
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType) ?? Blank(type); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)(InChildren(typeof(T), includeInactive).FirstOrDefault() ?? Blank(typeof(T))); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		IEnumerable<Component> InChildren(Type t, bool all)
		{
			var own = all || activeInHierarchy ? components.Where(t.IsInstanceOfType) : Enumerable.Empty<Component>();
			return own.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.InChildren(t, all)));
		}

		// On a placeholder an engine component that is asked for and missing is added blank.
		Component Blank(Type t)
		{
			Type k = placeholder ? EngineHost.Blankable(t) : null;
			return k == null ? null : AddComponent(k);
		}

		internal string Path() { return (object)transform._parent == null ? name : transform._parent.gameObject.Path() + "/" + name; }

		public static GameObject Find(string name)
		{
			return EngineHost.Live().FirstOrDefault(g => g.activeInHierarchy && (!name.Contains('/') ? g.name == name
				: name.StartsWith("/") ? "/" + g.Path() == name : ("/" + g.Path()).EndsWith("/" + name)));
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}
}
