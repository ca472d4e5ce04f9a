/// <summary>
/// Three text kinds numbered Short 0, Long 1, Explanation 2; Short is default.
/// </summary>
public enum StoryTaskLocalizTypeE
{
	Short,
	Long,
	Explanation
}
