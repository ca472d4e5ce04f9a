/// <summary>
/// Ten task kinds numbered 0 to 9; OvertakeBoss is zero and the default.
/// </summary>
public enum StoryTaskTypeE
{
    OvertakeBoss,
    ReachPosition,
    ReachPoints,
    TuneAnyCarSpeed,
    TuneAnyCarControl,
    TuneAnyCarBraking,
    ReachSpeed,
    BuyCar,
    BuyVisuals,
    DoCloseCalls
}
