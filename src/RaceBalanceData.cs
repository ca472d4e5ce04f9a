/*
 * Base race data; subclasses set Type to tell Boss from Grind.
 */
using UnityEngine;

public class RaceBalanceData 
{
    public RaceType Type;

    public RaceBalanceData()
    {
    }
}
