// Stand-in for the ColorPicker UI asset: holds the picked colour and tells the registered handlers when it changes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
	Color color = Color.white;
	readonly List<Action<Color>> handlers = new List<Action<Color>>();

	public Color pickedColor
	{
		get { return color; }
		set { color = value; foreach (Action<Color> h in handlers) h(value); }
	}

	public void RegisterHandler(Action<Color> handler) { handlers.Add(handler); }
}
