/// <summary>
/// None is zero and Paint is 6, so casting from VTUI_Section by number mismatches.
/// </summary>
public enum VisTunSectionE
{
	None,
	BodyKits,
	Spoilers,
	Neon,
	Disks,
	Suspension,
	Paint
}
