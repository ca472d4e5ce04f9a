/// <summary>
/// Screen identifiers; None is zero, so a default-initialized value reads as None.
/// </summary>
public enum EUIScreen
{
    None,
    MainMenu,
    ChooseRaceType,
    StoryRace,
    MoneyRace,
    Garage,
    Shop,
    ShopSection,
    Settings,
    VisualTuning,
    EnterVisTunScreen,
}
