/*
 * Owns the list of mechanic slots and handles hiring, starting, speeding up and skipping repairs.
 * The constructor sets the static Instance, which MechanicInfo uses to report finished repairs.
 * Update ticks every slot once per second, then pushes progress to the car list, the top panel and
 * the mechanic window if one is registered. Slots are found by index or by car name. Scene objects
 * are looked up in the constructor, so they must exist when it is built.
 */
using UnityEngine;
using System.Collections.Generic;

public class MechanicsController
{
	public static MechanicsController Instance;

	private GameController GC;
	private LoadCarsMMController CarsController;
	private List<MechanicInfo> MechanicsData;
	public ChooseMechanicWindowUI MechUIControl;
    private TopPanelMechanicUI TopPanelUI;

    //timer
    float UpdateTimerTime;

	
	//Methods
     public MechanicsController(List<MechanicInfo> _mechanics)
	{
		Instance = this;

		GC = GameObject.FindObjectOfType<GameController>();
		CarsController = GameObject.FindObjectOfType<LoadCarsMMController>();
		TopPanelUI = GameObject.FindObjectOfType<TopPanelMechanicUI>();

		MechanicsData = _mechanics;

		// A null list means there is no saved team, so three slots are created and only the first
		// is hired.
		if (_mechanics == null)
			CreateFirstMechanicsTeam();

	}

	public void HireMechanicByUniqueOffer()
	{
		// Only the first three slots are searched, and only the first unhired one is filled. If
		// all three are hired, nothing happens.
		for (int i = 0; i < 3; i++)
		{
			if (MechanicsData[i].State == MechanicState.None)
			{
				HireMechanic(i, true);
				break;
			}
		}
	}

	public void HireMechanic(int _id, bool _uoffer = false)
	{

        float _price = BalanceDB.GetHireMechanicPrice();

        if (GC.CheckGold(_price) || _uoffer)
        {
            // The slot is replaced only when this callback runs. For a paid hire, the callback is
            // handed to the event handler and gold is taken inside it rather than up front.
            System.Action callback = new System.Action(() =>
            {
                if (!_uoffer)
                    GC.ChangeGold(-_price);

                MechanicsData[_id] = new MechanicInfo(_id, MechanicState.Free);
                if (!_uoffer)
                    GC.NewUIControl.OpenInformationWindow(Localiz.Native("Поздравляем! Теперь вы можете ремонтировать одновременно ещё больше машин."), true);
            });

            if(_uoffer)
                callback();
            else
                GC.EventControl.HireMechanicHandler(callback);


        }
        else
        {
            GC.NewUIControl.OpenIsntEnoughMoneyWindow();
        }

	}

	public void SetCarToRepair(CarGameInfo _car, int _mechanic_id)
	{
		if (MechanicsData[_mechanic_id].State == MechanicState.Free)
		{
			string CarName = _car.DB_Info.Name;
			float RepairTime = CarsController.GetTimeForRepairCurrentCar();
			// Only a Free mechanic can take a car. The car list marks the car as repairing only
			// when the mechanic obtained a finish time.
			bool BeginRepair = MechanicsData[_mechanic_id].SetCarToRepair(CarName, RepairTime, _car.HealthState);

			if (BeginRepair)
				CarsController.StartCarRepair(_car.DB_Info.Name);
		}
	}

	public bool IsCarReapiringNow(string _name)
	{
		for (int i = 0; i < MechanicsData.Count; ++i)
			if (MechanicsData[i].RepairingCar == _name)
				return true;

		return false;
	}

	public void SkipRepair(int _m_id)
	{

		//получаем таймер
		int _timer = MechanicsData[_m_id].GetTimer();
        //если нет интернета, то выкидываем окно
        if (_timer == -1)
        {
            GC.NewUIControl.OpenInformationWindow(Localiz.Native("Отсутствует соединение с сервером времени. Проверьте интернет-соединение."), true);
            return;
        }
        if (_timer == -2)
        {
            GC.NewUIControl.OpenInformationWindow(Localiz.Native("Производится коррекция времени... Попробуйте выполнить действие позже."), true);
            return;
        }

        // The price comes from the seconds still left. Gold is charged inside the confirmation
        // callback, so declining leaves gold untouched.
        float _gold_price = BalanceDB.ConvertTimeToGold(MechanicsData[_m_id].GetTimer());

		if (GC.CheckGold(_gold_price))
		{
            GC.EventControl.SkipReapirHandler(() =>
            {
                GC.ChangeGold(-_gold_price);
                GC.NewUIControl.OpenInformationWindow(Localiz.Native("Ремонт авто успешно завершён."), true);

                InternalSkipRepair(MechanicsData[_m_id].RepairingCar);
            }, _gold_price);
		}
		else
		{
			GC.NewUIControl.OpenIsntEnoughMoneyWindow();
		}
	}

	public void SkipRepair(string _name, bool _forced = false)
	{
		// During that tutorial stage, or when forced, the repair completes at no cost. Otherwise
		// the paid path runs for the first mechanic holding that car.
		if (TutorC.IsATStage(TStageE.LearningInGarage2) || _forced)
			InternalSkipRepair(_name);
		else
		{
			for (int i = 0; i < MechanicsData.Count; i++)
			{
				if (MechanicsData[i].RepairingCar == _name)
				{
					SkipRepair(i);
					break;
				}
			}
		}

        NotificationsController.Instance.UpdateAllNotifications();
	}

	void InternalSkipRepair(string _name)
	{
		// Finishes every slot whose car name matches, not just the first.
		for (int i = 0; i < MechanicsData.Count; ++i)
			if (MechanicsData[i].RepairingCar == _name)
				MechanicsData[i].FinishRepair();
	}

    public bool ReduceRepairCarTime(string _car_name)
    {
        for (int i = 0; i < MechanicsData.Count; ++i)
            if (MechanicsData[i].RepairingCar == _car_name)
            {
                bool _reduced = MechanicsData[i].ReduceRepairTime();

                // The returned value is true only when the repair finished outright. Notifications
                // are refreshed later through GC.DelaySmth with an argument of 4, and the refresh
                // is skipped if NotificationsController is gone by then.
                GC.StartCoroutine(GC.DelaySmth(() =>
                {
                    if (NotificationsController.Instance != null)
                        NotificationsController.Instance.UpdateAllNotifications();
                }, 4));

                return _reduced;
            }


        return false;
    }

	public void CreateFirstMechanicsTeam()
	{
		MechanicsData = new List<MechanicInfo>() 
		{
			new MechanicInfo(0, MechanicState.Free),
			new MechanicInfo(1, MechanicState.None),
			new MechanicInfo(2, MechanicState.None),
		};
	}

	public List<MechanicInfo> GetMechanicsData()
	{
		return MechanicsData;
	}

	public void UpdateUI()
	{
	   //обновляем % авто по таймеру
       for (int i = 0; i < MechanicsData.Count; ++i)
		{
			MechanicInfo _mech = MechanicsData[i];

			if (_mech.State == MechanicState.InWork)
			{
				CarsController.UpdateRepairProgress(_mech.RepairingCar, _mech.GetTimer(), _mech.CurrentCarHealthState);
			}
		}

        //обновляем таймеры
        if (MechUIControl != null)
            MechUIControl.UpdateTimers();

        TopPanelUI.UpdateTimers();
	}

	public void FinishUpdateUI(string _car)
	{
		CarsController.FinishCarRepair(_car);
        TopPanelUI.FullUpdate();

		//наш контроллер
        if (MechUIControl != null)
            MechUIControl.Open(true);
	}

	public void Update()
	{
		// UpdateTimerTime starts at 0, so the first call runs a tick at once. After that it is
		// reset to 1, giving one tick per second of game time.
		if (UpdateTimerTime >= 0)
		{
			UpdateTimerTime -= Time.deltaTime;
			if (UpdateTimerTime <= 0)
			{
				for (int i = 0; i < MechanicsData.Count; i++)
				{
					MechanicsData[i].Update();
				}

				UpdateTimerTime = 1;

				UpdateUI();
			}
		}
	}

    public void RegisterMechUIWindow(ChooseMechanicWindowUI _mech_ui)
    {
        MechUIControl = _mech_ui;
    }

    public void UnregisterMechUIWindow()
    {
        MechUIControl = null;
    }

}
