/// <summary>
/// Screen orientation enum.
/// </summary>
public enum KGFOrientation
{
	Horizontal,	///< Horizontal orientation
	Vertical	///< Vertical orientation
}
