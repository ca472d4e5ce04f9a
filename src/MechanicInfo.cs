/*
 * Holds one mechanic slot and its repair job. SetCarToRepair gets an end time from
 * TimersController, and GetTimer reads the seconds left until then. Update, driven by
 * MechanicsController, turns that into a rising health value and calls FinishRepair when time runs
 * out. FinishRepair resets the slot and tells MechanicsController to refresh the UI.
 */
using UnityEngine;
using System;

[Serializable]
public class MechanicInfo
{
    public int ID;
    public MechanicState State;
    public Single CurrentCarHealthState;
    public Single StartHealthState;
    public float StartRepairTime;
    public string RepairingCar;
    public long FinishRepairTime;

    public bool TimeHasBeenRechecked;
    
    //Constructor
    public MechanicInfo(int _id, MechanicState _state)
    {
        ID = _id;
        State = _state;
        RepairingCar = "";
    }

	//реакция на окончательный ремонт
	public void FinishRepair()
	{
        Debug.Log("FinishRepair");
        string CarName = RepairingCar;


		CurrentCarHealthState = 1f;
		State = MechanicState.Free;
		RepairingCar = "";

		MechanicsController.Instance.FinishUpdateUI(CarName);

	}

	//сеттим авто которое будем чинить
	public bool SetCarToRepair(string _car_name, float _time, float _car_health_state)
    {
        FinishRepairTime = TimersController.Instance.GetFinalTime(Mathf.RoundToInt(_time));
        Debug.Log("SetCarToRepair " + _time);


        // -1 means no finish time could be obtained. The slot is left unchanged and the caller
        // gets false, so no repair starts.
        if (FinishRepairTime == -1)
        {
            RT_UIController.Instance.OpenInformationWindow(Localiz.Native("Отсутствует соединение с сервером времени. Проверьте интернет-соединение."), true);
            return false;
        }

        State = MechanicState.InWork;
		CurrentCarHealthState = StartHealthState = _car_health_state;
		RepairingCar = _car_name;
		StartRepairTime = _time;
        TimeHasBeenRechecked = false;

        return true;
	}

    //возвращаем таймер.
    public int GetTimer()
    {
        // An unset finish time, such as 0 on a new slot, reads as no time left. The values -1 and
        // -2 from GetDiffInSeconds are passed through for callers to handle as errors.
        if (FinishRepairTime <= 0)
            return 0;
        else
            return TimersController.Instance.GetDiffInSeconds(FinishRepairTime);

    }

    /// <summary>
    /// Метод сокращает время ремонта авто на рекламный бонус. 
    /// </summary>
    public bool ReduceRepairTime()
    {
        int RemainingTime = TimersController.Instance.GetDiffInSeconds(FinishRepairTime);

        if (RemainingTime == -1 || RemainingTime == -2)
            return false;

        if (RemainingTime < 60 * 4)
        {
            FinishRepair();
            return true;
        }
        else
        {
            // FinishRepairTime is kept in ticks, so seconds are converted with TicksPerSecond.
            // With 600 s left the end moves 300 s earlier and false is returned; under 240 s the
            // repair completes at once and true is returned.
            FinishRepairTime -= TimeSpan.TicksPerSecond * (RemainingTime / 2);
            return false;
        }
    }

	public void Update()
	{
        if (State == MechanicState.InWork)
        {
            int _rt = GetTimer();

            if (_rt == -1 || _rt == -2)
                return;
            else
                if (_rt == 0)
                {
                    // The first zero reading does not finish the repair: it resyncs the clock and
                    // keeps _rt at 1. The repair ends only if the next tick still reads zero.
                    if (TimeHasBeenRechecked == false)
                    {
                        _rt = 1;
                        TimeHasBeenRechecked = true;

                        TimersController.Instance.ResetInternalUTCTime();
                    }
                    else
                    {
                        FinishRepair();
                        return;
                    }
                }

            // Health moves linearly from the start value to 1. With start 0.4, StartRepairTime 100
            // and 25 s left, it is 0.4 + 0.6 × 0.75 = 0.85.
            CurrentCarHealthState = StartHealthState  + ((1 - StartHealthState) * (1 - (_rt / StartRepairTime)));

        }
	}
}
