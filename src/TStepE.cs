/// <summary>
/// Steps numbered from zero in declaration order and grouped by prefix S1 to S4; S1_ControlStep0 is
/// the default value.
/// </summary>
public enum TStepE
{
	/// <summary>
	/// Inserting or reordering a member renumbers every later one, so any stored numeric value
	/// would then name a different step.
	/// </summary>
	S1_ControlStep0,
	S1_ControlStep1,
	S1_ControlStep2,
	S1_ControlStep3,
	S1_AfterFirstOvertake,

	S1_NitroStep0,
	S1_NitroStep1,

	S1_Crash,
	S1_Success,

	S2_AboutUpgrade0,
	S2_AboutUpgrade1,

	S2_ChooseGrindRace,

	S3_Introduce0,
	S3_Introduce1,
	S3_Introduce2,
	S3_Introduce3,
	S3_CrashDuringFirstTask,
	S3_AfterFirstTask,
	S3_Success,

	S4_AboutRepair0,
	S4_ClickRepairButton,
	S4_ClickSkipButton,
	S4_ClickUpgradeMaxSpeed,
	S4_ChooseCurrency,
	S4_OpenStoryTasks,
	S4_AboutStoryTasks,
	S4_AfterStoryTasks,
	S4_Success,
}
