/// <summary>
/// Three modes; None is zero, so a default-initialized value reads as None.
/// </summary>
public enum MenuMode
{
    None,
    Shop,
    Garage
}
