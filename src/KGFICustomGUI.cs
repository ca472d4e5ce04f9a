using UnityEngine;

/// <summary>
/// Interface to create custom menu item in KGF GUI.
/// </summary>
public interface KGFICustomGUI
{
	/// <summary>
	/// Returns name of the item.
	/// </summary>
	/// <returns>Item name.</returns>
	string GetName();

	/// <summary>
	/// Returns header of the item, mostly for internal usage.
	/// </summary>
	/// <returns>Header name.</returns>
	string GetHeaderName();

	/// <summary>
	/// Returns icon for the item.
	/// </summary>
	/// <returns>Icon.</returns>
	Texture2D GetIcon();

	/// <summary>
	/// Render item.
	/// </summary>
	void Render();
}
