// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: the link to the GameObject, enabled, messages and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject?.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled { get { return on; } set { on = value; (this as MonoBehaviour)?.Refresh(); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, running, routines;

		// Awake the first time the object is active in a scene; OnEnable/OnDisable when running changes; coroutines stop when it goes inactive.
		internal void Refresh()
		{
			if (EngineHost.suspend > 0) { EngineHost.pending.Add(this); return; }
			if (On() && !awoken) { awoken = true; EngineHost.Send(this, "Awake"); }
			bool on = On();
			if (!on && routines) StopAllCoroutines();
			bool run = on && this.on;
			if (run == running) return;
			running = run;
			EngineHost.Send(this, run ? "OnEnable" : "OnDisable");
		}

		bool On() { return !dead && !gameObject.asset && gameObject.activeInHierarchy; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!On())
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			routines = true;
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in EngineHost.coroutines) if (c.owner == this) c.done = true; }
		public static void print(object message) { Debug.Log(message); }
	}
}
