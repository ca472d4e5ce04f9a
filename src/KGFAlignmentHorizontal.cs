/// <summary>
/// Component horizontal alignment enum.
/// </summary>
public enum KGFAlignmentHorizontal
{
    Left,	///< Element aligned on the left side.
    Middle,	///< Element aligned on the middle.
    Right	///< Element aligned on the right side.
};
