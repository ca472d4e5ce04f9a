/// <summary>
/// Two process-wide static flags; both start false until some code sets them.
/// </summary>
public static class MakePromoMode
{
	public static bool Active;
	public static bool Video;
}
