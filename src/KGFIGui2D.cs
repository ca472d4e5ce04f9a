using UnityEngine;

/// <summary>
/// Interface to render GUI on two dimensional plane.
/// </summary>
public interface KGFIGui2D
{
    /// <summary>
    /// Render GUI, it is called from the OnGUI() event.
    /// </summary>
    void RenderGUI();

	int GetLayer();
}
