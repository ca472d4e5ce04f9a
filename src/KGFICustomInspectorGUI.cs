using UnityEngine;
using System;

/// <summary>
/// Interface to render custom inspector GUI.
/// </summary>
public interface KGFICustomInspectorGUI
{
	/// <summary>
	/// Draws the object custom inspector GUI.
	/// </summary>
	/// <param name="theObject">The object to draw GUI for.</param>
	/// <param name="theIsPrefab">True - if the object is prefab.</param>
	void DrawInspectorGUI(System.Object theObject, bool theIsPrefab);
}
