/*
 * Follows one boss rival during a race. Until SwitchToRealCar runs, the boss is only a Z
 * coordinate on a lane, and each Update advances it from the boss's speed, easing off when it
 * pulls ahead of the player's car. After the switch, a spawned car driven by CarController moves
 * the boss and CurrentZ copies that car's Z. Destroy needs Controller, so it must come after
 * SwitchToRealCar.
 */
using UnityEngine;
using System;

public class BossRaceInfo
{
    public BossInfo Data;

    public int Line;
    public bool RealCarMode;

    public CarController Controller;
    public float CurrentZ;
    public Transform UserCarTF;

    /// <summary>
    /// The boss starts Data.Distance ahead of _z_pos, on a random lane from 0 to 3, because the int
    /// overload excludes the upper bound 4.
    /// </summary>
    public BossRaceInfo(BossInfo _data, float _z_pos, Transform _user_car_tf)
    {
        Data = _data;
        UserCarTF = _user_car_tf;

        //randomly select line
        Line = UnityEngine.Random.RandomRange(0, 4);
        RealCarMode = false;

        //calculate Z pos
        CurrentZ = _z_pos + Data.Distance;
    }

    public void SwitchLine(int _line)
    {
        Line = _line;
    }

    public void SwitchToRealCar(int _rank)
    {        
        RealCarMode = true;

        //TRY LOAD CAR        
        Controller = TrafficController.Instance.GC.LoadCar(Data.CarData.Name);

        Sprite _photo = null;
        // A photo is looked up only for ranks that are multiples of 10, such as 10 or 20;
        // otherwise null is passed.
        if (_rank % 10 == 0)
        {
            _photo = HelpUI.GetBossPhoto(_rank);
        }

        Controller.Init(CurrentZ, Line, Data.CarData, Data.VisTunData, 
            Data.Speed, Data.CarData.BalanceData.Maxsteer / 2f, Data.CarData.BalanceData.Maxbrake / 2f, 20,
            Data.Name, _photo);

        TrafficController.Instance.ClearTrafficAheadAI(Line, CurrentZ);

        Transform _car_tf = Controller.transform.root;
    }

    public void Update()
    {
        if (RealCarMode == false)
        {
            // Speed is stored in km/h, so dividing by 3.6 gives units per second: 108 km/h becomes
            // 30. A lead of more than Distance halves this to 15, and a lead beyond twice Distance
            // cuts it to 10.
            float speed = Data.Speed / 3.6f;

            //замедление если сильно позади или обгоняет
            float _bossdif = CurrentZ - UserCarTF.position.z;

            if(_bossdif > Data.Distance)
            {
                if (_bossdif > Data.Distance * 2)
                    speed /= 3;
                else
                    speed /= 2;
            }

            CurrentZ += speed * Time.deltaTime;
        }
        else
        {
            CurrentZ = Controller.CarTF.position.z;
        }
    }

    public void Destroy()
    {
        Controller.VisTunControl.DestroyLinkedObjs();
        MonoBehaviour.Destroy(Controller.transform.root.gameObject);
    }
}
