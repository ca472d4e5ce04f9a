/*
 * Plain record for one boss-race rival: name, car, tuning, speed, distance.
 */
using UnityEngine;

public class BossInfo 
{
    public string Name;
    public CarDBInfo CarData;
    public CarVisTunData VisTunData;
    public float Speed;
    public float Distance;
}
