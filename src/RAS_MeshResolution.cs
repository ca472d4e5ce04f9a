/// <summary>
/// Five resolutions numbered 0 to 4 in ascending size; VerySmall is the default.
/// </summary>
public enum RAS_MeshResolution
{
    VerySmall,
    Small,
    Medium,
    Large,
    VeryLarge
}
