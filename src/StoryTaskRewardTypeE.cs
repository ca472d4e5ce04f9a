/// <summary>
/// Two reward currencies; Money is zero and so the default value.
/// </summary>
public enum StoryTaskRewardTypeE
{
    Money,
    Gold
}
