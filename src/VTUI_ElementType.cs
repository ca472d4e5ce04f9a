/// <summary>
/// Two element kinds; Switcher is zero and so the default value.
/// </summary>
public enum VTUI_ElementType
{
	Switcher,
	ColorPicker
}
