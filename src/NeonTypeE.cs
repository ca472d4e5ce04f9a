/// <summary>
/// Neon kinds; None is zero, so a default-initialized value reads as None.
/// </summary>
public enum NeonTypeE
{
	None,
	Simple,
	Flickering
}
