/// <summary>
/// Three enums numbered from zero in declaration order: six girls, three phrase kinds and six bonus
/// kinds.
/// </summary>
public enum GirlsE
{
    Carina,
    Carolina,
    Roksolana,
    Ruslana,
    Sabina,
    Taya
}

public enum GirlPhraseTypeE
{
    Meet,
    Win,
    Lose
}

public enum GirlBonusType
{
    PowerPercent,
    NitroPercent,
    PrizeCostPercent,
    PrizeRPParcent,
    MakeRivalsWeakPercent,
    Beauty
}
