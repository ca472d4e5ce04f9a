using UnityEngine;
using System.Collections.Generic;

public class ChooseMechanicWindowUI : MonoBehaviour
{
	public GameObject WindowGO;

	GameController GC;
	MechanicsController MechControl;

	public void Init(GameController _game_c)
	{
		GC = _game_c;
		MechControl = GC.MechanicsControl;
		WindowGO.SetActive(false);
	}

	// свободный механик сразу берёт текущую машину, иначе открываем окно выбора
	public void SetThisCarToRepairOrOpenWindow()
	{
		int _free_id = MechControl.GetMechanicsData().FindIndex((_m) => { return _m.State == MechanicState.Free; });

		if (_free_id != -1)
			MechControl.SetCarToRepair(GC.CarsLoader.GetCurrentCarInfo(), _free_id);
		else
			Open(false);
	}

	public void Open(bool _refresh)
	{
		if (!_refresh)
		{
			WindowGO.SetActive(true);
			MechControl.RegisterMechUIWindow(this);
			HelpUI.ChildTxt(WindowGO.transform, "Title").text = Localiz.Native("ВЫБЕРИ МЕХАНИКА");
		}

		UpdateTimers();
	}

	public void UpdateTimers()
	{
		List<MechanicInfo> _mechs = MechControl.GetMechanicsData();

		for (int i = 0; i < _mechs.Count; i++)
		{
			MechanicInfo _mech = _mechs[i];
			Transform _plate = WindowGO.transform.Find("Mechanic" + i);
			string _info = Localiz.Native("Механик " + (i + 1).ToString()) + "\n";
			string _button = string.Empty;

			switch (_mech.State)
			{
				case MechanicState.None:
					_info += Localiz.Native("НЕ НАНЯТ");
					_button = Localiz.Native("НАНЯТЬ") + "\n" + Localiz.Gold(BalanceDB.GetHireMechanicPrice());
					break;
				case MechanicState.Free:
					_info += Localiz.Native("СВОБОДЕН");
					_button = Localiz.Native("РЕМОНТ");
					break;
				case MechanicState.InWork:
					int _timer = _mech.GetTimer();
					CarDBInfo _car = GC.CarsDB.CarsData.Find((_c) => { return _c.Name == _mech.RepairingCar; });
					_info += (string.IsNullOrEmpty(_car.RussianName) ? _car.Name : _car.RussianName).ToUpper() + "\n" + (_timer < 0 ? "..." : Localiz.Time(_timer));
					_button = Localiz.Native("ПРОПУСТИТЬ") + (_timer < 0 ? string.Empty : "\n" + Localiz.Gold(BalanceDB.ConvertTimeToGold(_timer)));
					break;
			}

			HelpUI.ChildTxt(_plate, "Info").text = _info;
			HelpUI.ChildTxt(_plate.Find("Button"), "Text").text = _button;
		}
	}

	// кнопка механика: нанять, отдать текущую машину в ремонт или пропустить ремонт
	public void MechanicHandler(int _id)
	{
		switch (MechControl.GetMechanicsData()[_id].State)
		{
			case MechanicState.None:
				MechControl.HireMechanic(_id);
				break;
			case MechanicState.Free:
				MechControl.SetCarToRepair(GC.CarsLoader.GetCurrentCarInfo(), _id);
				if (GC.CarsLoader.GetCurrentCarRepairingState())
					Close();
				break;
			case MechanicState.InWork:
				MechControl.SkipRepair(_id);
				break;
		}
	}

	public void Close()
	{
		WindowGO.SetActive(false);
		MechControl.UnregisterMechUIWindow();
	}
}
