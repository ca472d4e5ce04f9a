/// <summary>
/// Three states; None is zero, so a default-initialized value reads as None.
/// </summary>
public enum MechanicState
{
	None,
	Free,
	InWork
};
