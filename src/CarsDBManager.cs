/*
 * Holds car data in three layers: CarDBInfo is the fixed catalogue record of a car (name, sound,
 * default wheels, suspension limits and, on level 0, balance data), CarGameInfo wraps it with
 * per-player state such as health, upgrades, repair flag and visual tuning, and CarLoadInfo is the
 * serializable form that keeps the car's name instead of a reference to its catalogue record.
 * CarVisTunData and DefWheelData can be copied so a tuning set can be edited without changing the
 * one it came from.
 */
using UnityEngine;

[System.Serializable]
public class CarVisTunData
{
	public Color BodyColor;
	public int BodyKitID;
	public int SpoilerID;
	public float SpoilerLength;
	public float SpoilerHeight;
	public DefWheelData WheelData;
	public NeonTypeE NeonType;
	public Color NeonColor;
	public SuspensionLimits SuspLimits;
	public float SuspDistance;

	public CarVisTunData() { }


	/// <summary>
	/// Returns a new instance with the same values; WheelData is cloned through its own Copy, so it
	/// must not be null, while SuspLimits is a class and stays shared between the original and the
	/// copy.
	/// </summary>
	public CarVisTunData Copy()
	{
		return new CarVisTunData()
		{
			BodyColor = this.BodyColor,
			BodyKitID = this.BodyKitID,
			SpoilerID = this.SpoilerID,
			SpoilerLength = this.SpoilerLength,
			SpoilerHeight = this.SpoilerHeight,
			NeonType = this.NeonType,
			NeonColor = this.NeonColor,
			SuspLimits = this.SuspLimits,
			SuspDistance = this.SuspDistance,
			WheelData = this.WheelData.Copy()
		};
	}
}


//Информация о машине, которую мы будем сохранять
[System.Serializable]
public class CarLoadInfo
{
	public string Name;
	public float HealthState;
	public int[] UpgradesLevels;
	public CarVisTunData VisTunData;
	public float TimeSinceLastRaceByThisCar;
	public float AdditionalCrashCounter;

	public CarLoadInfo(string _name, float _health_state, float _time_since_last_race, float _add_crash_counter, int[] _upg_levels, CarVisTunData _vist_tun_data)
	{
		Name = _name;
		HealthState = _health_state;
		UpgradesLevels = _upg_levels;

		AdditionalCrashCounter = _add_crash_counter;
		TimeSinceLastRaceByThisCar = _time_since_last_race;

		VisTunData = _vist_tun_data;

	}
}
public class CarDBInfo
{
	public string Name;
	public string RussianName;
	public BalanceCarsData BalanceData;
	public CarSoundType SoundType;
	public SuspensionLimits SuspLimits;
	public DefWheelData WheelData;


	/**
	 * Конструктор полной информации о транспортном средстве
	 * _name - Идентификатор ТС, по которому будем его грузить потом
	 */
	public CarDBInfo(string _name, string _rus_name, DefWheelData _wheel_info, SuspensionLimits _susp_limits, CarSoundType _sound_type)
	{
		Name = _name;
		RussianName = _rus_name;
		// Balance data is looked up only while level 0 is loaded; in any other level BalanceData
		// stays null.
		if (Application.loadedLevel == 0)
			BalanceData = BalanceDB.GetCarBalanceDataByName(Name);

		WheelData = _wheel_info;
		SuspLimits = _susp_limits;
		SoundType = _sound_type;
	}

}

public class CarGameInfo
{
	public CarDBInfo DB_Info;

	public float HealthState;
	public int[] UpgradesLevels;

	public float AdditionalCrashCounter;

	public CarVisTunData VisTunData;

	//Флаг, указывающий, что ТС восстанавливается прямо сейчас
	public bool CarIsRepairingNow;

	//Куплена ли машина?
	public bool Buyed;

	/// <summary>
	/// Creates a car that is not bought: health, upgrades, crash counter and visual tuning keep
	/// their default values (zero or null).
	/// </summary>
	public CarGameInfo(CarDBInfo _db_info)
	{
		DB_Info = _db_info;

		Buyed = false;
	}

	//Конструктор полной информации о транспортном средстве
	public CarGameInfo(CarDBInfo _db_info, float _health_state, float _add_crash_counter, int[] _upg_levels, bool _car_is_repairing, CarVisTunData _vis_tun_data)
	{
		DB_Info = _db_info;

		HealthState = _health_state;

		AdditionalCrashCounter = _add_crash_counter;
		UpgradesLevels = _upg_levels;

		CarIsRepairingNow = _car_is_repairing;

		VisTunData = _vis_tun_data;

		// Only this constructor marks the car as bought.
		Buyed = true;
	}





}




//=== DISK / WHEEL RELATED ================================

[System.Serializable]
public class SuspensionLimits
{
	public float MinDistance;
	public float MaxDistance;

	public SuspensionLimits(float _min, float _max)
	{
		MinDistance = _min;
		MaxDistance = _max;
	}
}

[System.Serializable]
public class DefWheelData
{
	public int DiskID;
	public int TyreType;
	public int WheelRadius;

	public DefWheelData(int _radius, int _tyre_type, int _disk_id)
	{
		DiskID = _disk_id;
		TyreType = _tyre_type;
		WheelRadius = _radius;
	}

	public DefWheelData Copy()
	{
		// Arguments follow the constructor's order (radius, tyre type, disk ID), not the field
		// order.
		return new DefWheelData(WheelRadius, TyreType, DiskID);
	}

}
