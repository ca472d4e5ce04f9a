/// <summary>
/// None is zero, followed by four stages numbered 1 to 4.
/// </summary>
public enum TStageE
{
	None,
	LearningInStoryRace,
	LearningInGarage1,
	LearningInGrindRace,
	LearningInGarage2
}
