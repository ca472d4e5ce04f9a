/// <summary>
/// Seven return sources; None is zero, so default-initialized values read as None.
/// </summary>
public enum ReturnFrom
{
    None,
    Paint,
	Upgrade,
    Girls,
    GraphicSettings,
	ControlSettings,
	Shop
}
