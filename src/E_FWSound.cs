/// <summary>
/// Sound identifiers; None is last with value 10, so the default value is RaceEnd.
/// </summary>
public enum E_FWSound
{
    RaceEnd,
    TitleSuccess,
    TitleFail,
    RewardCounter,
    CarStateAppear,
    CarStateCounter,
    NeedRepair,
    TaskSelect,
    TaskChanged,
    ButtonsAppear,
    None,
}
