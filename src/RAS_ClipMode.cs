/// <summary>
/// Two clip modes; Center is zero and so the default value.
/// </summary>
public enum RAS_ClipMode
{
    Center,
    Offset
}
