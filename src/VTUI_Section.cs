/// <summary>
/// Six sections numbered Paint 0 to Suspension 5, ordered differently from VisTunSectionE.
/// </summary>
public enum VTUI_Section
{
	Paint,
	Bodykit,
	Disks,
	Spoilers,
	Neon,
	Suspension
}
