/*
 * Six offer kinds numbered 0 to 5; StarterPack is the default.
 */
using UnityEngine;

public enum UniqueOfferType
{
    StarterPack,
    AfterFirst100Overtakes,
    SecondLocationIsAvailable,
    ThirdLocationIsAvailable,
    FourthLocationIsAvailable,
    FifthLocationIsAvailable
}
