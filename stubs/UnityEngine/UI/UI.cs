// Stand-in for the Unity engine's UI widgets, which hold what they show (nothing is drawn).
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour { }
	public class Button : Selectable { }
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public bool isOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float v;
		public float value { get { return v; } set { v = Mathf.Clamp01(value); } }
		public SliderEvent onValueChanged = new SliderEvent();
	}
}
