/*
 * Holds the game's balance formulas as static methods over four tables that Init loads once from
 * Resources; Init must run before any lookup, repair, rival or race-layout method touches them.
 * Car parameters come from CalculateCarParametersWithouNA, which replays each upgrade level from
 * the base values. The damage methods turn health into a crash count and scale those parameters
 * down. Prices, upgrade limits, repair time and car score all build on these two results, and gold
 * amounts are handled as counts divided by 1000.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BalanceDB
{
    static bool Initialized = false;
    static List<BalanceEnemiesData> EnemiesTable;
    static List<BalanceCarsData> CarsTable;
    static List<BalanceRepairData> RepairTable;
    static List<GrindRaceDistancesData> GrindRaceTable;

    public static void Init()
    {
        if (Initialized)
            return;

        Initialized = true;

        //проинициализировать таблицы
        EnemiesTable = new List<BalanceEnemiesData>(((BalanceEnemies)Resources.Load("Balance/BalanceEnemies", typeof(BalanceEnemies))).dataArray);
        CarsTable = new List<BalanceCarsData>(((BalanceCars)Resources.Load("Balance/BalanceCars", typeof(BalanceCars))).dataArray);
        RepairTable = new List<BalanceRepairData>(((BalanceRepair)Resources.Load("Balance/BalanceRepair", typeof(BalanceRepair))).dataArray);
        GrindRaceTable = new List<GrindRaceDistancesData>(((GrindRaceDistances)Resources.Load("Balance/GrindRaceDistances", typeof(GrindRaceDistances))).dataArray);

		// Any money price above 1000 is divided by 1000 so the table works on one scale; the
		// Initialized guard keeps this from running twice in one session.
		for(int i=0; i<CarsTable.Count; i++)
		{			
			if( CarsTable[i].Pricemoney > 1000)
			{
				CarsTable[i].Pricemoney/=1000;
			}
		}

        //Коэффициенты апгрейдов по ветвям, от 0 до 1		
		UpgradesK = new float[] { 0.1f, 0.08f, 0.007f };		
    }

    /// <summary>
    /// Returns null when no row has that exact name; on duplicate names the first row wins.
    /// </summary>
    public static BalanceCarsData GetCarBalanceDataByName(string _name)
    {
        return CarsTable.Find(_d => _d.Name == _name);
    }

    /// <summary>
    /// Fixed offer length: 10800 seconds is three hours.
    /// </summary>
    public static float GetOfferDurationInSeconds()
    {
        return 10800.0f;
    }

    //определить можно ли улучшать машину дальше
    public static bool[] IsItPossibleToUpgradeCar(int[] _upgrades_level, CarDBInfo _db_info)
    {
        bool[] res = new bool[3];

        //посчитать реальные параметры
        float[] real_cur_parameters = CalculateCarParametersWithouNA(_upgrades_level, _db_info);

        //посчитать следующий апгрейд
        float[] diff = CalculateUpgradesDiff(_upgrades_level, _db_info);

        //вычислить максимальные параметры
        float[] max_par = new float[3];
        max_par[0] = _db_info.BalanceData.Maxspeed;
        max_par[1] = _db_info.BalanceData.Maxbrake;
        max_par[2] = _db_info.BalanceData.Maxsteer;

        for (int i = 0; i < 3; i++)
        {
            res[i] = (real_cur_parameters[i] + diff[i]) <= max_par[i];
        }

        return res;
    }

    //посчитать апгрейд торможения и повородов
    public static float[] CalculateUpgradesDiff(int[] _upgrades_level, CarDBInfo _db_info)
    {        
        //посчитать апгрейд скорости, газа и торможения
        float[] upgrades_diff = new float[3];

        upgrades_diff[0] = 0.0f;
        upgrades_diff[1] = 10.0f;
        upgrades_diff[2] = 10.0f;

        //получить текущие параметры
        float cur_max_speed = CalculateCarParametersWithouNA(_upgrades_level, _db_info)[0];

        upgrades_diff[0] = CalculateUpgradeDiffForMaxSpeed(cur_max_speed);

        return upgrades_diff;
    }

    public static float GetRewardForVKJoining()
    {        
        return 0.015f;
    }

    /// <summary>
    /// Equals score times 0.0002: a score of 10000 gives 10, then 2500, then 2.5, and 2.0 after the
    /// 0.8 factor.
    /// </summary>
    public static float ConvertScoreToMoney(int _score)
    {
        return (((float)_score / 1000.0f) * 250.0f / 1000.0f)*0.8f;
    }

    /// <summary>
    /// Counts how many of the first three mechanic entries are not locked. Exactly one gives the
    /// lower price; any other count, including zero or three, gives 0.63. The mechanics list must
    /// hold at least three entries.
    /// </summary>
    public static float GetHireMechanicPrice()
    {
        int available_hire = 0;
        for (int i = 0; i < 3; i++)
        {
            var data = MechanicsController.Instance.GetMechanicsData();
            if (data[i].State != MechanicState.None)
                ++available_hire;
        }
        if (available_hire == 1)
            return 0.21f;
        else
            return 0.63f;


    }


    /// <summary>
    /// Rounds up, so any part of a ten-minute block costs a whole unit: 601 seconds gives 2 units,
    /// returned as 0.002.
    /// </summary>
    public static float ConvertTimeToGold(float _time)
    {        
        int res = Mathf.CeilToInt(_time/600);//1 gold = 10 min

        return (float)res / 1000.0f;
    }

    /// <summary>
    /// Money divided by 150, rounded to three decimals: 1 money is 6.67 thousandths, which rounds
    /// to 7 and gives 0.007.
    /// </summary>
    public static float ConvertMoneyToGold(float money)
    {
        int res = Mathf.RoundToInt(money * 1000f / 150f);
        return (float)res / 1000f;
    }

    /// <summary>
    /// Inverse of ConvertMoneyToGold, without its rounding.
    /// </summary>
    public static float ConvertGoldToMoney(float gold)
    {
        return gold * 150f;
    }

    /// <summary>
    /// Race 10 is a special case. Otherwise higher race ids earn less, in bands of 200: race 500
    /// falls in the above-400 band and gives 3.
    /// </summary>
    public static float GetBossBeatMoneyReward(int _race_id)
    {
		if(_race_id == 10)
		{
			return 1000.0f;
		}

		if(_race_id > 800) return 1.5f;
		if(_race_id > 600) return 2.5f;
		if(_race_id > 400) return 3f;
		if(_race_id > 200) return 4.25f;
		return 5.5f;
    }

    public static float GetBossBeatGoldReward()
    {
        return 0.010f;
    }

    //посчитать сумму за выполнение того или иного задания на тюнинг
    public static float CalculatePriceForVisualTuning(float _car_price, VisTunSectionE _section, int _set = 0)
    {
        float k = 0.0f;
        switch (_section)
        {
            case VisTunSectionE.BodyKits:
					k = 0.15f*_set;
                break;
            case VisTunSectionE.Disks:
                k = 0.05f + 0.04f*(_set-1);
                break;
            case VisTunSectionE.Neon:
                if (_set == 1)
                    k = 0.10f;
                else if (_set == 2)
                    k = 0.15f;
                break;
            case VisTunSectionE.Paint:
                k = 0.01f;
                break;
            case VisTunSectionE.Spoilers:
                k = 0.10f + 0.05f*(_set-1);
                break;
            case VisTunSectionE.Suspension:
                k = 0.05f;
                break;
            default:
                break;
        }

        if (k == 0.0f)
        {
            return 0.0f;
        }

        float par_price = _car_price * k;
        float res = ConvertMoneyToGold(par_price);
        if (res < 0.001f)
            res = 0.001f;

        return res;
    }

    //посичитать цену апгргейда машины
    public static float[] CalculatePricesForUpgrade(int[] _upgrades_level, CarDBInfo _db_info)
    {
        float[] total_prices = new float[3];

        // When the car has no money price, the gold price is read in thousandths and turned into
        // money instead: Pricegold 300 becomes 0.3 gold and then 45 money.
        float class_price = _db_info.BalanceData.Pricemoney;
        if (class_price == 0)
            class_price = BalanceDB.ConvertGoldToMoney(_db_info.BalanceData.Pricegold / 1000.0f);

        float speed_price = 0.0f;
        float brake_price = 0.0f;
        float steer_price = 0.0f;

        //получить текущие параметры
        float[] cur_pars = CalculateCarParametersWithouNA(_upgrades_level, _db_info);
        float cur_max_speed = cur_pars[0];

        // Brake and steer prices are a share of the class price chosen by that branch's current
        // level; levels past the last entry reuse the last share.
        float[] brake_data = new float[] { 0.07f, 0.09f, 0.11f, 0.13f, 0.15f, 0.17f, 0.19f, 0.21f, 0.23f, 0.25f };
        float[] steer_data = new float[] { 0.10f, 0.12f, 0.14f, 0.16f, 0.18f, 0.20f, 0.22f, 0.24f, 0.25f, 0.28f };

        //посчитать цену скорости
        if (cur_max_speed >= 276.0f)
        {
            float steps = Mathf.Ceil(cur_max_speed - 276);
            speed_price = 10f + 0.2f * (steps);
        }
        else if (cur_max_speed >= 201.0f)
        {
            float steps = Mathf.Ceil((cur_max_speed - 201.0f) / 2f);
            speed_price = 4.45f + 0.15f * (steps);
        }
        else
        {
            float steps = Mathf.Ceil((cur_max_speed - 100.0f) / 3.0f);
            speed_price = 1.0f + 0.1f * (steps);            
        }

        //цена торможения и поворотов
        brake_price = brake_data[Mathf.Min(_upgrades_level[1], brake_data.Length - 1)] * class_price;
        steer_price = steer_data[Mathf.Min(_upgrades_level[2], steer_data.Length - 1)] * class_price;

        total_prices[0] = speed_price;
        total_prices[1] = brake_price;
        total_prices[2] = steer_price;

        return total_prices;
    }

    //посичитать цену за урон за одно столкновения
    public static float CalculateDamageByOneCrash( CarDBInfo _db_info)
    {
        return 0.75f / _db_info.BalanceData.Crashtotal_75;
    }

    //посчитать количество столкновений
    public static float CalculateCrashCount(CarDBInfo _db_info, float _health_state)
    {
        return (0.75f - (_health_state - 0.25f)) / CalculateDamageByOneCrash(_db_info);
    }

    //посчитать отрицательные эффекты
    public static float[] CalculateNegativeAffects(int[] _upgrades_level, CarDBInfo _db_info, float _health_state)
    {
        float[] res = new float[3];

        //посчитать реальные параметры
        float[] real_cur_parameters = CalculateCarParametersWithouNA(_upgrades_level, _db_info);

        //определить тип урона и количество столкновений
        float k = 0.0f;
        float crashes_count = CalculateCrashCount(_db_info, _health_state);
        int low = _db_info.BalanceData.Crashlow10;
        int medium = _db_info.BalanceData.Crashmedium15_25;
        int hard = _db_info.BalanceData.Crashhard25_50;
        int total = _db_info.BalanceData.Crashtotal_75;

        // Clamping sends every count at or past the total to the last branch.
        if (crashes_count >= total)
            crashes_count = total;

        //вычислить коэфициент отрицательного эфекта
        if (crashes_count < low)
        {
            k = 0.00f;
        }

        else if ((crashes_count >= low) && (crashes_count < medium))
        {
            k = 0.10f + 0.15f * ((crashes_count - low) / (float)(medium - low));
        }

        else if ((crashes_count >= medium) && (crashes_count < hard))
        {
            k = 0.25f + 0.25f * ((crashes_count - medium) / (float)(hard - medium));
        }

        else if ((crashes_count >= hard) && (crashes_count < total))
        {
            k = 0.50f + 0.25f * ((crashes_count - hard) / (float)(total - hard));
        }

        else
        {
            k = 0.75f;
        }

        for (int i = 0; i < 3; i++)
        {
            res[i] = real_cur_parameters[i] * k;
        }

        return res;
    }

    //посчитать тип урона
    public static DamageTypeE CalculateDamagesType(CarDBInfo _db_info, float _health_state)
    {
        DamageTypeE damage_type;

        //определить тип урона и количество столкновений
        float crashes_count = CalculateCrashCount(_db_info, _health_state);
        int low = _db_info.BalanceData.Crashlow10;
        int medium = _db_info.BalanceData.Crashmedium15_25;
        int hard = _db_info.BalanceData.Crashhard25_50;
        int total = _db_info.BalanceData.Crashtotal_75;
        
        if (crashes_count >= total)
            crashes_count = total;

        if (crashes_count < low)
        {
            damage_type = DamageTypeE.None;
        }
        else if ( crashes_count >= low && crashes_count < medium )
        {
            damage_type = DamageTypeE.Low;
        }
        else if (crashes_count >= medium && crashes_count < hard)
        {
            damage_type = DamageTypeE.Medium;
        }
        else if (crashes_count >= hard && crashes_count < total)
        {
            damage_type = DamageTypeE.Hard;
        }
        else
        {
            damage_type = DamageTypeE.Total;
        }

        return damage_type;
    }

    /// <summary>
    /// Unknown locations fall back to the Highway value of 1.
    /// </summary>
    public static float GetLocationMultiplier(ELocation _loc)
    {
        if (_loc == ELocation.Beach)
            return 1f;
        else if (_loc == ELocation.Desert)
            return 1.5f;
        else if (_loc == ELocation.Suburb)
            return 2f;
        else if (_loc == ELocation.Mountain)
            return 2.5f;
        else if (_loc == ELocation.City)
            return 3f;
        else
            return 1f;
    }

    /// <summary>
    /// Uses the same 200-place bands as GetBossBeatMoneyReward; places of 200 and below, including
    /// zero and negatives, give 4.
    /// </summary>
    public static int GetLastLocationByUserPlace(int _place)
    {
        if (_place > 800)
        {
            return 0;
        }
        else if (_place > 600)
        {
            return 1;
        }
        else if (_place > 400)
        {
            return 2;
        }
        else if (_place > 200)
        {
            return 3;
        }

        return 4;
    }

    //посчитать ТТХ авто в виде объекта structCarParameters
    public static float[] CalculateCarParametersWithNA(int[] _upgrades_level, CarDBInfo _db_info, float _health_state)
    {
        float[] par = new float[3];

        //посчитать реальные параметры
        float[] real_cur_parameters = CalculateCarParametersWithouNA(_upgrades_level, _db_info);

        //посчитать минусовые эффекты
        float[] minus_effects = CalculateNegativeAffects(_upgrades_level, _db_info, _health_state);

        //посчитать наши финальные параметры
        for (int i = 0; i < 3; i++)
        {
            par[i] = real_cur_parameters[i] - minus_effects[i];
        }
        
        return par;
    }

    /// <summary>
    /// The speed step shrinks as the car gets faster: 3 up to 200, 2 up to 275 and 1 above that.
    /// </summary>
    public static float CalculateUpgradeDiffForMaxSpeed(float _cur_max_speed)
    {
        float diff = 0f;

        if (_cur_max_speed <= 200f)
        {
            diff = 3f;
        }
        else if (_cur_max_speed <= 275f)
        {
            diff = 2f;
        }
        else
        {
            diff = 1f;
        }
        return diff;
    }

    //посчитать ТТХ без минусовых эффектов
    public static float[] CalculateCarParametersWithouNA(int[] _upgrades_level, CarDBInfo _db_info)
    {
        float[] par = new float[3];
        float[] cur_base_level_pars = new float[3];
        float[] max_pars = new float[3] { 0f, 0f, 0f };

        //взять базовые данные
        cur_base_level_pars[0] = _db_info.BalanceData.Basespeed;
        cur_base_level_pars[1] = _db_info.BalanceData.Basebrake;
        cur_base_level_pars[2] = _db_info.BalanceData.Basesteer;

        //взять максимальные данные
        max_pars[0] = _db_info.BalanceData.Maxspeed;
        max_pars[1] = _db_info.BalanceData.Maxbrake;
        max_pars[2] = _db_info.BalanceData.Maxsteer;

        for (int i = 0; i < 3; ++i)
        {
            int upgrade_level = _upgrades_level[i];

            par[i] = cur_base_level_pars[i];

            for (int j = 0; j < upgrade_level; ++j)
            {
                if(i == 0)
                {                    
                    par[i] += CalculateUpgradeDiffForMaxSpeed(par[i]);
                }
                else
                {
                    par[i] += BRAKE_AND_STEER_UPGRADE_STEP;
                }
            }

            //если получилось больше чем максимальная - корректируем
            if (par[i] > max_pars[i])
                par[i] = max_pars[i];
        }
        
        return par;
    }

    /// <summary>
    /// Always returns 0, whatever the arguments.
    /// </summary>
    public static float CalculateRepairPrice(int[] _upgrades_level, CarDBInfo _db_info, float _health_state)
    {
        return 0.0f;
    }

    //посчитать чинку машины
    public static float CalculateRepairTime(int[] _upgrades_level, CarDBInfo _db_info, float _health_state)
    {
        float job_time = 0.0f;

        //сравнить машину с данными из БД и выбрать ближайшую
        float cur_max_speed = CalculateCarParametersWithouNA(_upgrades_level, _db_info)[0];
        int nearest_item_id = -1;//-1 - не выбрано ни одного
        float diff = 0.0f;

        for (int i = 0; i < RepairTable.Count; i++)
        {
            float cur_diff = Mathf.Abs(cur_max_speed - RepairTable[i].Currentspeed);
            if (cur_diff < diff || nearest_item_id == -1)
            {
                nearest_item_id = i;
                diff = cur_diff;
            }
        }

        BalanceRepairData repair_data = RepairTable[nearest_item_id];
        int low_time = repair_data.Crashlow10;
        int medium_time = repair_data.Crashmedium15_25;
        int hard_time = repair_data.Crashhard25_50;
        int total_time = repair_data.Crashtotal_75;

        float crashes_count = CalculateCrashCount(_db_info, _health_state);
        int low = _db_info.BalanceData.Crashlow10;
        int medium = _db_info.BalanceData.Crashmedium15_25;
        int hard = _db_info.BalanceData.Crashhard25_50;
        int total = _db_info.BalanceData.Crashtotal_75;

        if (crashes_count >= total)
            crashes_count = total;

        if (crashes_count < low)
        {            
            job_time = 1;//Бесплатная починка
        }
        else if (crashes_count >= low && crashes_count < medium)
        {            
            job_time = low_time + (medium_time - low_time) * ((crashes_count - low) / (float)(medium - low));
        }
        else if (crashes_count >= medium && crashes_count < hard)
        {            
            job_time = medium_time + (hard_time - medium_time) * ((crashes_count - medium) / (float)(hard - medium));
        }
        else if (crashes_count >= hard && crashes_count < total)
        {                        
            job_time = hard_time + (total_time - hard_time) * ((crashes_count - hard) / (float)(total - hard));
        }
        else//total                    
        {                       
            job_time = total_time;
        }

        return job_time;
    }

    //посчитать рейтинг авто
    public static float CalculateCarScore(int[] _upgrades_level, CarDBInfo _db_info, float _health_state)
    {
        float[] par = CalculateCarParametersWithNA(_upgrades_level, _db_info, _health_state);
        return par[0] + par[1] * 0.1f + par[2] * 0.1f;
    }

    //посчитать данные о рыжем
    public static int[] CalculateRivalInformation(int _place)
    {
		// Places of zero or less are read as place 10. A place with no row yields {0, 0, 0}; a
		// found row gives dense, speed and distance, with Speed and Distance parsed as integers.
		if(_place <= 0)
		{
			_place = 10;
		}

        int[] res = new int[3];

        int match_idx = EnemiesTable.FindIndex(_e => _e.Place == _place.ToString());

        if(match_idx != -1)
        {
            BalanceEnemiesData data = EnemiesTable[match_idx];

            int speed = int.Parse(data.Speed);
            int distance = int.Parse(data.Distance);

            // dense is speed plus 20, plus 20 percent of that, rounded: speed 100 gives 120 + 24 =
            // 144.
            int dense = speed + 5 + 5 + 10;
            dense += Mathf.RoundToInt(dense * 0.2f);

            res = new int[]
            {
                dense,
                speed,
                distance
            };
        }

        return res;
    }

	/// <summary>
	/// Expects GrindRaceTable sorted by ascending Speed. Speeds outside the table take the first or
	/// last row with no blending. Inside it, the two rows around the speed are blended by the
	/// speed's fraction between them, and each field is rounded. Example: rows at 100 and 200 with
	/// distances 1000 and 2000 give 1500 at speed 150.
	/// </summary>
	public static GrindRaceDistancesData CalculateGrinRaceInformation(int speed)
	{
		GrindRaceDistancesData left = null;
		GrindRaceDistancesData right = null;
		GrindRaceDistancesData result = new GrindRaceDistancesData();
		float perc = 0;

		if(speed <= GrindRaceTable[0].Speed)
		{
			left = right = GrindRaceTable[0];
		} else if(speed >= GrindRaceTable[GrindRaceTable.Count-1].Speed)
		{
			left = right = GrindRaceTable[GrindRaceTable.Count-1];
		} else
		{
			for(int i=1; i<GrindRaceTable.Count; i++)
			{
				int l = GrindRaceTable[i-1].Speed;
				int r = GrindRaceTable[i].Speed;

				if(speed <= r && speed >= l)
				{
					left = GrindRaceTable[i-1];
					right = GrindRaceTable[i];

					perc = (float)(speed - l)/(float)(r-l);
					break;
				}
			}
		}

		result.Speed = speed;
		result.Distance = Mathf.RoundToInt( left.Distance + (right.Distance - left.Distance)*perc);
		result.Mintasklength = Mathf.RoundToInt( left.Mintasklength + (right.Mintasklength-left.Mintasklength)*perc);
		result.Maxtasklength = Mathf.RoundToInt( left.Maxtasklength + (right.Maxtasklength-left.Maxtasklength)*perc);
		result.Mintaskinterval = Mathf.RoundToInt( left.Mintaskinterval + (right.Mintaskinterval-left.Mintaskinterval)*perc);
		result.Maxtaskinterval = Mathf.RoundToInt( left.Maxtaskinterval + (right.Maxtaskinterval-left.Maxtaskinterval)*perc);
		result.Mincheckpointscount = Mathf.RoundToInt( left.Mincheckpointscount + (right.Mincheckpointscount-left.Mincheckpointscount)*perc);
		result.Maxcheckpointscount = Mathf.RoundToInt( left.Maxcheckpointscount + (right.Maxcheckpointscount-left.Maxcheckpointscount)*perc);
		result.Minovertakescount = Mathf.RoundToInt( left.Minovertakescount + (right.Minovertakescount-left.Minovertakescount)*perc);
		result.Maxovertakescount = Mathf.RoundToInt( left.Maxovertakescount + (right.Maxovertakescount-left.Maxovertakescount)*perc);
		result.Avgspeedtask = Mathf.RoundToInt( left.Avgspeedtask + (right.Avgspeedtask-left.Avgspeedtask)*perc);

		Debug.Log (perc + " CalculateGrinRaceInformation " + JsonUtility.ToJson (result));

		return result;
	}
		
    /// <summary>
    /// Used by CalculateCarParametersWithouNA for each brake and steer level; changing it leaves
    /// the fixed 10 used by CalculateUpgradesDiff and IsItPossibleToUpgradeCar as it is.
    /// </summary>
    public static float BRAKE_AND_STEER_UPGRADE_STEP = 10.0f;

    //Коэффициенты апгрейдов по ветвям, от 0 до 1
    public static float[] UpgradesK;
	public static int[] PowerUnitPriceByCarLevel;
	public static int[] RaceRewardsByCarLevel;

}
