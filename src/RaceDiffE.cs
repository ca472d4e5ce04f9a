/// <summary>
/// Difficulties numbered Easy 0, Medium 1, Hard 2; Easy is the default value.
/// </summary>
public enum RaceDiffE
{
	Easy,
	Medium,
	Hard,
}
