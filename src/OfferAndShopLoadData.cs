/*
 * Serializable shop and offer state of the profile: purchases, unique offers (-1 = none, date in
 * seconds since 2000), and the races left before the rate and VK windows.
 */
using System;

[Serializable]
public class OfferAndShopLoadData
{
    public bool PlayerHasBoughtSmth;
    public bool StarterPackWasOffered;
    public bool PlayerHasRatedGame, PlayerHasJoinedVK;
    public int RacesToRateWindow, RacesToVKWindow;
    public bool[] UniqueOffersHistory;
    public int CurrentUniqueOfferID;
    public float CurrentUniquerOfferDate;
}
