/// <summary>
/// Component vertical alignment enum.
/// </summary>
public enum KGFAlignmentVertical
{
    Top,	///< Element aligned on the top side.
    Middle,	///< Element aligned on the middle.
    Bottom	///< Element aligned on the bottom side.
}
