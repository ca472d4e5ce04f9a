/*
 * The car catalogue from weakest to strongest (names match the rows of Balance/BalanceCars) with each
 * car's Russian name, stock wheels, suspension limits and engine sound, and the player's bought cars
 * built from the saved list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarDatabase : MonoBehaviour
{
    public List<CarDBInfo> CarsData;
    public List<CarGameInfo> BuyedCars;

    public void Init(List<CarLoadInfo> _buyed_cars)
    {
        CarsData = new List<CarDBInfo>()
        {
            Car("Kopeyka",   "Копейка", 13, 25, CarSoundType.Simple),
            Car("Semerka",   "Семёрка", 13, 23, CarSoundType.Simple),
            Car("Desyatka",  "Десятка", 14, 24, CarSoundType.Simple),
            Car("Vesta",     "Веста",   15, 26, CarSoundType.Simple),
            Car("Brichka",   "Бричка",  15, 27, CarSoundType.Simple),
            Car("Sentinel",  null,      16, 22, CarSoundType.V6Tuner),
            Car("Horizonda", null,      16, 6,  CarSoundType.V6Tuner),
            Car("Chevelle",  null,      15, 2,  CarSoundType.Muscle),
            Car("Mustang",   null,      16, 8,  CarSoundType.Muscle),
            Car("Torino",    null,      16, 3,  CarSoundType.Muscle),
            Car("Daytona",   null,      17, 16, CarSoundType.Muscle),
            Car("Alpha",     null,      17, 9,  CarSoundType.V6Tuner),
            Car("Banshee",   null,      17, 17, CarSoundType.Exotic),
            Car("Sabre",     null,      17, 4,  CarSoundType.Muscle),
            Car("Volatile",  null,      18, 11, CarSoundType.V6Tuner),
            Car("Supreme",   null,      18, 14, CarSoundType.Exotic),
            Car("Legend",    null,      18, 13, CarSoundType.Exotic),
            Car("Raptor",    null,      18, 12, CarSoundType.Muscle),
            Car("Ninja",     null,      19, 15, CarSoundType.Exotic),
            Car("Destroyer", null,      19, 19, CarSoundType.Exotic),
            Car("Infinity",  null,      19, 28, CarSoundType.Exotic),
            Car("Thunder",   null,      20, 21, CarSoundType.Exotic),
            Car("Ironclaw",  null,      20, 10, CarSoundType.Exotic),
        };

        BuyedCars = _buyed_cars.ConvertAll((_c) =>
        {
            return new CarGameInfo(CarsData.Find((_d) => { return _d.Name == _c.Name; }), _c.HealthState, _c.AdditionalCrashCounter,
                _c.UpgradesLevels, MechanicsController.Instance.IsCarReapiringNow(_c.Name), _c.VisTunData);
        });
    }

    CarDBInfo Car(string _name, string _rus_name, int _wheel_radius, int _disk_id, CarSoundType _sound)
    {
        return new CarDBInfo(_name, _rus_name, new DefWheelData(_wheel_radius, 2, _disk_id), new SuspensionLimits(-0.1f, 0.05f), _sound);
    }

    public List<string> GetCarsCollection()
    {
        return CarsData.ConvertAll((_c) => { return _c.Name; });
    }
}
