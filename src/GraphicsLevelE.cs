/// <summary>
/// Graphics levels numbered 0 to 2, so numeric comparison follows Low, Medium, High.
/// </summary>
public enum GraphicsLevelE
{
    Low,
    Medium,
    High
}
