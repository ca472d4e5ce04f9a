// Stand-in for the Unity engine's UI event system: event triggers that the player fires in place of pointer clicks.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class BaseEventData { }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers { get; set; } = new List<Entry>();

		// What the pointer would do: run the callbacks of the entries for this event.
		public void Invoke(EventTriggerType type)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == type) e.callback.Invoke(new BaseEventData());
		}
	}
}
