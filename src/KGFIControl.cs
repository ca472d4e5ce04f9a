/// <summary>
/// Base interface for controllable object.
/// </summary>
public interface KGFIControl
{
	/// <summary>
	/// Render control.
	/// </summary>
	void Render();

	/// <summary>
	/// Returns name of the control.
	/// </summary>
	/// <returns>Name of the control.</returns>
	string GetName();

	/// <summary>
	/// Returns visibility status of the control.
	/// </summary>
	/// <returns>True - control is visible, otherwise - false.</returns>
	bool IsVisible();
}
