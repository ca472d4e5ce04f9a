/*
 * Spawns, moves, recycles and steers road traffic around the player's car in a Unity race. Init
 * picks up to 15 distinct vehicle models, builds shadow, trigger and outline children for each,
 * and starts one TrafficGroup per driving direction. CustomUpdate must be called every frame after
 * Init: it adds groups as the camera advances, moves and culls the cars in ActiveCars, and every
 * quarter second applies random lane changes, random braking and follow-distance braking.
 * RentModel lends an unused model to a TrafficCar and records the car in ActiveCars, RetrieveModel
 * frees the model again, and ReservedPrefabs is an overflow pool built the first time the loaded
 * models run out. The density level scales cars per group and shortens the random event periods,
 * while GetInputForAI, FindFreeLine and FindDeadEnd answer lane questions for other drivers.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficController : MonoBehaviour {

    /// <summary>
    /// Singleton reference set in Awake; Init itself reads Instance, so Awake must have run before
    /// Init is called.
    /// </summary>
    static TrafficController instance = null;

    void Awake() {
        instance = this;
    }

    #region public variables
    /// <summary>
    /// Lane index set by ClearTrafficAheadAI, or -1 for none; CustomUpdate puts it back to -1 once
    /// DelayTimerTrafficCreation has counted down its 3 seconds.
    /// </summary>
    public int DelayLineTrafficCreation = -1;
    #endregion

    #region inspector variables
    public AnimationCurve ChangeLineAngleCurve;
    #endregion

    public static TrafficController Instance {
        get { return instance; }
    }

    /// <summary>
    /// Init overwrites this with the first RT_RaceController found in the scene, so an inspector
    /// value does not survive Init.
    /// </summary>
    public RT_RaceController GC;
    Transform CarTF;
    CarController CarC;
    Transform CameraTF;

    /// <summary>
    /// Lanes are indexed 0 to TotalLinesCount - 1; normal-direction groups use the top NDLinesCount
    /// indices.
    /// </summary>
    int TotalLinesCount;//7
    int NDLinesCount;//in normal direction 3
    int BaseCarsByTGLength;
    /// <summary>
    /// BaseCarsByTGLength times the current density multiplier, rounded; each new TrafficGroup gets
    /// this value.
    /// </summary>
    int CurrentCarsByTGLength;
    float CarLength;
    float CameraDepth;

    /// <summary>
    /// One model per vehicle name chosen in Init. ReservedPrefabs holds two clones of each, created
    /// only when no loaded model is free.
    /// </summary>
    List<TrafficPrefab> LoadedPrefabs;
    List<TrafficPrefab> ReservedPrefabs;

    /// <summary>
    /// Every car that has rented a model. Cars leave this list only when culled behind the camera
    /// or cleared by ClearTrafficAheadAI.
    /// </summary>
    List<TrafficCar> ActiveCars;

    List<TrafficGroup> ActiveGroups;

    /// <summary>
    /// Set to 1.25 at density level 10, 1.5 above it and 1.0 in promo video mode; this class never
    /// reads it.
    /// </summary>
    public float ReduceAverageTrafficSpeedK;

    /// <summary>
    /// Inactive template objects created in Init and cloned for every loaded model in
    /// LoadTrafficCarPrefab.
    /// </summary>
    GameObject TrafficCarShadowPattern;
    GameObject TrafficCarTriggerPattern;
    GameObject TrafficCarOutlinePattern;

    float DelayTimerTrafficCreation;
    /// <summary>
    /// Set by DestroyAllTraffic to stop CustomUpdate from spawning new groups; nothing here clears
    /// it.
    /// </summary>
    bool Disabled;
    /// <summary>
    /// True when the lane counts given to Init differ, which gives the opposite direction its own
    /// group.
    /// </summary>
    bool TwoWayMode;
    /// <summary>
    /// Guards CustomUpdate, which touches lists that only Init creates.
    /// </summary>
    bool Initialised;

    #region density
    int DensityLevel;
    /// <summary>
    /// Starts each countdown equal to its period, so the first random lane change can come after 25
    /// s and the first random brake after 40 s of UpdateDesityDiffTimers ticks.
    /// </summary>
    void InitDensityDiffLevel() {
        DensityLevel = 0;
        LastLaneChangingTimer = RandomLaneChangePeriod = 25;
        LastBrakeTimer = RandomBrakePeriod = 40;
    }
    /// <summary>
    /// Multiplier per density level; levels past the last entry are clamped to the final 3.0 by
    /// Mathf.Min.
    /// </summary>
    float[] DensityByDiffValues = new float[]{
        1f,
        1.15f,
        1.3f,
        1.45f,
        1.6f,
        1.75f,
        1.9f,
        2.05f,
        2.2f,
        2.35f,
        2.5f,
        2.75f,
        3.0f,
    };
    /// <summary>
    /// No-op at level 0. Otherwise steps back one multiplier and lengthens both periods; for
    /// example base 10 going from level 3 to 2 gives round(10 * 1.3) = 13 cars. The periods have no
    /// upper bound here.
    /// </summary>
    public void DecreaseDensityDiffLevel() {
        if (DensityLevel == 0)
            return;
        
        DensityLevel--;
        int _index = Mathf.Min(DensityLevel, DensityByDiffValues.Length - 1);
        CurrentCarsByTGLength = Mathf.RoundToInt(BaseCarsByTGLength * DensityByDiffValues[_index]);
        LastLaneChangingTimer += 3.0f;
        RandomLaneChangePeriod += 3.0f;
        LastBrakeTimer += 2.0f;
        RandomBrakePeriod += 2.0f;
        Debug.Log("DecreaseDensityDiffLevel " + DensityLevel + " " + CurrentCarsByTGLength + " " + RandomBrakePeriod + " " + RandomLaneChangePeriod);
    }

    public void IncreaseDensityDiffLevel() {
        // Promo video mode sets fixed values and returns without changing DensityLevel.
        if (MakePromoMode.Active && MakePromoMode.Video) {
            CurrentCarsByTGLength = 15;
            RandomBrakePeriod = 15;
            RandomLaneChangePeriod = 10;
            ReduceAverageTrafficSpeedK = 1.0f;
            return;
        }
        DensityLevel++;
        if (DensityLevel >= 10) {
            if (DensityLevel == 10) {
                ReduceAverageTrafficSpeedK = 1.25f;
            } else {
                ReduceAverageTrafficSpeedK = 1.5f;
            }
            Debug.Log("ReduceAverageTrafficSpeedK " + ReduceAverageTrafficSpeedK);
        }
        // Example with base 10: level 12 gives round(10 * 3.0) = 30, and level 15 also uses index
        // 12, so still 30.
        int _index = Mathf.Min(DensityLevel, DensityByDiffValues.Length - 1);
        CurrentCarsByTGLength = Mathf.RoundToInt(BaseCarsByTGLength * DensityByDiffValues[_index]);
        // The countdowns are not clamped and can go below zero, which makes the next heavy tick in
        // CustomUpdate try the random event at once; only the periods are floored at 15 s and 10
        // s.
        LastLaneChangingTimer -= 3.0f;
        RandomLaneChangePeriod -= 3.0f;
        LastBrakeTimer -= 2.0f;
        RandomBrakePeriod -= 2.0f;
        if (RandomBrakePeriod < 15.0f)
            RandomBrakePeriod = 15.0f;
        if (RandomLaneChangePeriod < 10.0f)
            RandomLaneChangePeriod = 10.0f;
        Debug.Log("IncreaseDensityDiffLevel " + DensityLevel + " " + CurrentCarsByTGLength + " " + RandomBrakePeriod + " " + RandomLaneChangePeriod);
    }

    float LastLaneChangingTimer;
    float RandomLaneChangePeriod;
    float LastBrakeTimer;
    float RandomBrakePeriod;

    /// <summary>
    /// Called once per frame from CustomUpdate; a countdown below zero means the matching random
    /// event is due.
    /// </summary>
    public void UpdateDesityDiffTimers() {
        LastLaneChangingTimer -= Time.deltaTime;
        LastBrakeTimer -= Time.deltaTime;
    }

    #endregion

    #region crash
    /// <summary>
    /// Range worked out in Init from the player's top speed; not read within this class.
    /// </summary>
    public float TrafficCarMinKMHSpeed;
    public float TrafficCarMaxKMHSpeed;
    #endregion

    /// <summary>
    /// Set by ContinueCrashScene and cleared by ClearWhileChrashingState; while true,
    /// CrashWithTraffic ignores hits.
    /// </summary>
    bool CarWhileCrashing;

    /// <summary>
    /// Must run before CustomUpdate. Builds the lists, loads the models and spawns the first
    /// groups, so calling it again starts over with fresh lists and more loaded model instances.
    /// </summary>
    public void Init(int _lines_count, int _normal_direction_lines_count, int _cars_by_length, Transform _car_tf, Transform _camera_tf, float _camera_depth) {
        Initialised = true;
        if (_normal_direction_lines_count != _lines_count) {
            TwoWayMode = true;
        }

        InitDensityDiffLevel();
        ActiveGroups = new List<TrafficGroup>();
        ActiveCars = new List<TrafficCar>();

        TotalLinesCount = _lines_count;
        NDLinesCount = _normal_direction_lines_count;
        BaseCarsByTGLength = _cars_by_length;
        CurrentCarsByTGLength = _cars_by_length;
        CarTF = _car_tf;
        CarC = FindObjectOfType<CarController>();
        GC = FindObjectOfType<RT_RaceController>();
        CameraTF = _camera_tf;
        CameraDepth = _camera_depth;

        {
            float _user_max_speed = Instance.GetUserMaxKMHSpeed();
            // Example: a 300 km/h top speed gives k = 0.75 * 1.8 = 1.35, so min = max(30, 54) = 54
            // and max = max(50, 85 * 1.35 * 1.15) ≈ 131.96. Any top speed of 400 or more caps k at
            // 1.8, giving 72 and 175.95.
            float _user_speed_k = Mathf.Min(1, _user_max_speed / 400) * 1.8f;
            Debug.Log("_user_max_speed & speeek " + _user_max_speed + " " + _user_speed_k);
            float _min_speed_K = 40;
            float _max_speed = 85 * _user_speed_k * 1.15f;
            TrafficCarMinKMHSpeed = Mathf.Max(30, _min_speed_K * _user_speed_k);
            TrafficCarMaxKMHSpeed = Mathf.Max(50, _max_speed);
            Debug.Log("TrafficCarMinKMHSpeed " + TrafficCarMinKMHSpeed);
            Debug.Log("TrafficCarMaxKMHSpeed " + TrafficCarMaxKMHSpeed);
        }
        // Each name is both the TrafficPrefabs resource and the folder name under
        // TrafficCarShadowAndLights.
        string[] _names = new string[] { "Ambulans 1", "Ambulans 2", "Bus 1", "Bus 2", "Bus school", "Car 1", "Car 2", "Car 3", "Car van", "Fire Truck"
        , "Taxi 1", "Taxi 2", "Police 1", "Police 2", "Police 3", "Police 4", "Police 5"
        , "Truck 1", "Truck 1 trailer", "Truck 2", "Truck 2 trailer", "Truck 3", "Truck 3 trailer", "Truck 4", "Truck 4 trailer", "Truck 5", "Truck 6" };


        // A listed name is rejected the first N times it is drawn, since the counter is tested
        // before it is decremented. For "Truck 2 trailer" with 2, the first two draws are rejected
        // and the third is accepted.
        Dictionary<string, int> _car_skip_counts = new Dictionary<string, int>();
        _car_skip_counts.Add("Truck 4 trailer", 1);
        _car_skip_counts.Add("Truck 2", 1);
        _car_skip_counts.Add("Truck 2 trailer", 2);
        _car_skip_counts.Add("Truck 6", 2);
        _car_skip_counts.Add("Fire Truck", 1);
        _car_skip_counts.Add("Police 1", 1);
        _car_skip_counts.Add("Truck 1 trailer", 1);
        _car_skip_counts.Add("Car van", 1);

        // Templates are deactivated right away, so the clones made from them also start inactive.
        TrafficCarShadowPattern = Instantiate<GameObject>((GameObject)Resources.Load("TrafficCarShadowAndLights/TrafficCarShadowPlane", typeof(GameObject)));
        TrafficCarOutlinePattern = Instantiate<GameObject>((GameObject)Resources.Load("TrafficCarOutline", typeof(GameObject)));
        TrafficCarTriggerPattern = Instantiate<GameObject>((GameObject)Resources.Load("TrafficCarTrigger", typeof(GameObject)));
        TrafficCarTriggerPattern.SetActive(false);
        TrafficCarShadowPattern.SetActive(false);
        TrafficCarOutlinePattern.SetActive(false);
        int _police_count = 0;
        int _bus_or_trailer_count = 0;
        List<string> _loaded_cars = new List<string>();
        LoadedPrefabs = new List<TrafficPrefab>();
        ReservedPrefabs = new List<TrafficPrefab>();
        // Draws 15 names from the 27. A draw is retried if the name is already loaded, if it
        // contains "trailer" once 3 trailers are loaded, if it is police once 4 police cars are
        // loaded, or if its skip counter is still positive. After more than 100 retries the draw
        // is accepted anyway, even if it repeats a name.
        for (int i = 0; i < 15; i++) {
            bool _skip;
            string _car_name = string.Empty;
            bool _police;
            bool _bus_or_trailer;
            int _iteration_count = 0;
            do {
                int _id = UnityEngine.Random.RandomRange(0, _names.Length);
                _car_name = _names[_id];
                _police = _car_name.Contains("Police");
                _bus_or_trailer = _car_name.Contains("trailer");
                bool _in_cfg = false;
                if (_car_skip_counts.ContainsKey(_car_name)) {
                    _in_cfg = _car_skip_counts[_car_name] > 0;
                    _car_skip_counts[_car_name]--;
                }
                _skip = _loaded_cars.Contains(_car_name) || (_bus_or_trailer && _bus_or_trailer_count > 2) || (_police && _police_count > 3) || _in_cfg;
                if (_iteration_count++ > 100) {
                    _skip = false;
                }
            } while (_skip);
            if (_police) {
                _police_count++;
            } else if (_bus_or_trailer) {
                _bus_or_trailer_count++;
            }
            _loaded_cars.Add(_car_name);
            LoadTrafficCarPrefab(_car_name);
        }

        // The first groups spawn 50 units beyond the camera's far z, as set in
        // CreateNewTrafficGroup.
        CreateNewTrafficGroup(true);
        if (TwoWayMode) {
            CreateNewTrafficGroup(false);
        }
    }

    public TrafficCar GetTrafficCarByGO(GameObject _go) {
        // Compares the car's root GameObject; returns null when no active car matches. This is a
        // linear scan.
        return ActiveCars.Find((_tc) => _tc.TF.gameObject == _go);
    }

    /// <summary>
    /// The hit object is a trigger child, so its parent is the car root registered in ActiveCars. A
    /// much faster player (ratio above 1.6 and a gap above 13) goes to the race controller's
    /// ActivateCRW. Otherwise it is a bump: for example player 30 against traffic 25 gives ratio
    /// 1.2, and if Crash returns true the player is set to 25 * 3.6 * 0.95 = 85.5.
    /// </summary>
    public void CrashWithTraffic(GameObject _traffic_car_go) {
        if (CarWhileCrashing) {
            return;
        }
        TrafficCar _tc = GetTrafficCarByGO(_traffic_car_go.transform.parent.gameObject);
        if (_tc == null) {
            Debug.Log("CrashWithTraffic tc==null");
            return;
        }
        //car_speed : traffic car speed
        float _car_speed = CarC.GetCurrentSpeedMSWithNitroBoost();
        float _tf_car_speed = _tc.Speed;
        float _speed_difference = Mathf.Abs(_car_speed - _tf_car_speed);
        
        float _x = _car_speed * 0.3f;
        if (_x < 9) {
            _x = 9;
        }
        Debug.Log("CrashWithTraffic " + _car_speed + " " + _tf_car_speed + " " + _speed_difference);

        // Player 40 against traffic 20 gives ratio 2 and a difference of 20, so this takes the
        // first branch.
        float _speed_compare = _car_speed / _tf_car_speed;
        Debug.Log("CrashWithTraffic _speed_compare " + _speed_compare);
        if (_speed_compare > 1.6f && _speed_difference > 13) {
            GC.ActivateCRW();
        } else {
            // Sideways offset of the player from the traffic car, passed so Crash can react to the
            // side of the hit.
            float _pos_x = CarC.CarTF.position.x - _tc.TF.position.x;
            bool _change_speed = _tc.Crash(_car_speed, _pos_x);
            if (_change_speed) {
                CarC.SetSpeed(_tf_car_speed * 3.6f * 0.95f);
            }
            RT_RaceSoundController.Instance.PlayHit();
            RT_RaceSoundController.Instance.PlayLongHornOnTrafficCar(_traffic_car_go.transform.root.gameObject);
        }
    }

    /// <summary>
    /// Sets the flag that blocks further traffic hits, then starts the crash effect on the race
    /// controller found by search.
    /// </summary>
    public void ContinueCrashScene() {
        CarWhileCrashing = true;
        FindObjectOfType<RT_RaceController>().StartCrashEffect();
    }

    public void ClearWhileChrashingState() {
        CarWhileCrashing = false;
    }
    
    public float GetUserMaxKMHSpeed() {
        return CarC.GetMaxSpeedKMH();
    }

    /// <summary>
    /// Destroys every car in lane _line with z beyond _from_z and blocks that lane for 3 seconds.
    /// Removal is a second pass so the indexed loop does not change the list it walks.
    /// </summary>
    public void ClearTrafficAheadAI(int _line, float _from_z) {
        List<TrafficCar> _to_delete_list = new List<TrafficCar>();
        DelayLineTrafficCreation = _line;
        DelayTimerTrafficCreation = 3;
        for (int i = 0; i < ActiveCars.Count; i++) {
            if (ActiveCars[i].LineID == _line && ActiveCars[i].GetZPos() > _from_z) {
                _to_delete_list.Add(ActiveCars[i]);
                ActiveCars[i].Destroy();
            }
        }
        for (int i = 0; i < _to_delete_list.Count; i++) {
            ActiveCars.Remove(_to_delete_list[i]);
        }
    }
    /// <summary>
    /// Sets Disabled first so no new groups spawn. With _from_z 0, only cars at positive z are
    /// removed. Because the delay field holds one lane, the last lane keeps the block.
    /// </summary>
    public void DestroyAllTraffic() {
        Disabled = true;
        for (int i = 0; i < TotalLinesCount; i++) {
            ClearTrafficAheadAI(i, 0);
        }
    }

    public float GetUserCarSpeed() {
        return CarC.GetCurrentSpeedMS();
    }

    public Vector3 GetUserCarPos() {
        return CarC.CarTF.position;
    }

    /// <summary>
    /// Builds one reusable model: instantiates it out of view, measures it, and adds a hit
    /// collider, an overtake trigger, a shadow plane, an optional outline and light textures. All
    /// children are sized in world units and then multiplied by 1 / localScale.x to cancel the
    /// parent's scale.
    /// </summary>
    public void LoadTrafficCarPrefab(string _name) {
        List<string> _big_vehicles = new List<string>(){
        "Bus 1", "Bus 2", "Truck 1 trailer",
        "Truck 2 trailer", "Truck 3 trailer", "Truck 4 trailer"};

        GameObject _prefab = (GameObject)Instantiate(Resources.Load("TrafficPrefabs/" + _name));
        Transform _pf = _prefab.transform;

        Transform _tf = _prefab.transform;
        Vector3 _size = _tf.gameObject.GetComponent<MeshFilter>().mesh.bounds.size;
        // Scales all three axes by localScale.x, which expects the model to be scaled uniformly.
        _size = new Vector3(_size.x * _tf.localScale.x, _size.y * _tf.localScale.x, _size.z * _tf.localScale.x);
        // Parked 100 units behind the origin until a car rents it.
        _prefab.transform.position = Vector3.zero - Vector3.forward * 100;
        KGFUtility.SetLayerRecursively(_tf.gameObject, 21);//prefab layer

        float _length = _size.z;

        float SHADOW_REAL_SIZE = 1.7f;//real in unity units not in game units
        // Example: a 2-unit-wide car gives 1.7 / 2 * 1.15 = 0.9775, so the collider height 2 /
        // 0.9775 is about 2.05 and the overtake trigger is about 1.02 wider and longer.
        float SHADOW_NORMALIZED_SIZE = SHADOW_REAL_SIZE / _size.x * 1.15f;//fix to unit size
        float _global_scale = 1 / _pf.localScale.x;

        GameObject _shadow = Instantiate<GameObject>(TrafficCarShadowPattern);
        GameObject _col = Instantiate<GameObject>(TrafficCarTriggerPattern);
        GameObject _otc = Instantiate<GameObject>(TrafficCarTriggerPattern);
        // The overtake trigger is told apart from the hit collider by this tag and by the child
        // names set below.
        _otc.tag = "OvertakeTrigger";
        _col.transform.parent = _pf;
        _col.transform.localPosition = Vector3.zero;
        // The hit collider is narrowed to 90% width.
        _col.transform.localScale = new Vector3(0.9f, 1, 1);

        _otc.transform.parent = _pf;
        _otc.transform.localPosition = Vector3.zero;
        _otc.transform.localScale = new Vector3(1, 1, 1);

        float _height = 2f / SHADOW_NORMALIZED_SIZE;
        float _overtake_z_offset = 1;
        _col.gameObject.name = "collider";
        _otc.gameObject.name = "_overtake_trigger";

        _col.gameObject.GetComponent<BoxCollider>().size = new Vector3(_size.x, _height, _length) * _global_scale;
        // The center is raised by half the height so the box rests on the car's base rather than
        // being centered on it.
        _col.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, _height / 2, 0) * _global_scale;
        _otc.gameObject.GetComponent<BoxCollider>().size = new Vector3(_size.x + 1 / SHADOW_NORMALIZED_SIZE, _height, _length + _overtake_z_offset / SHADOW_NORMALIZED_SIZE) * _global_scale;
        // The extra trigger length is placed entirely ahead of the car by shifting the center
        // forward by half the offset.
        _otc.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, _height / 2, _overtake_z_offset / 2 / SHADOW_NORMALIZED_SIZE) * _global_scale;

        _shadow.transform.parent = _pf;
        _shadow.transform.localPosition = GC.ShadowOffset * _global_scale;
        // Shadow length by vehicle kind: 9.15 by default, 16.4 for "Bus 2", 14.85 for other buses,
        // 18 for "Truck 1 trailer", 23.6 for other trailers and 13.85 for other trucks. "Truck 1
        // trailer" must be tested before the general truck branch.
        float _shadow_length = 9.15f;
        if (_name.Contains("Bus") || _name.Contains("bus")) {
            if (_name.Contains("Bus 2")) {
                _shadow_length = 16.4f;
            } else {
                _shadow_length = 14.85f;
            }
        } else if (_name.Contains("Truck 1 trailer")) {
            _shadow_length = 18f;
        } else if (_name.Contains("Truck")) {
            if (_name.Contains("trailer")) {
                _shadow_length = 23.6f;
            } else {
                _shadow_length = 13.85f;
            }
        }
        // Example: the default 9.15 gives a shadow scale of 0.915 on x and z before the
        // parent-scale correction.
        float _light_K = _shadow_length * 0.1f;
        _shadow.transform.localScale = new Vector3(_light_K, 1, _light_K) * _global_scale;

        string _path_prefix = "TrafficCarShadowAndLights/" + _name + "/";
        Texture _tex = (Texture)Resources.Load(_path_prefix + _name, typeof(Texture));
        _shadow.gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", _tex);
        _shadow.gameObject.name = "shadow";
        // Outlines are only built while the tutorial is active, at 1.1 times the car's footprint.
        if (TutorC.IsActive()) {
            GameObject _outline = Instantiate<GameObject>(TrafficCarOutlinePattern);
            _outline.name = "TrafficCarOutline";
            _outline.transform.parent = _pf;
            _outline.transform.localPosition = Vector3.zero;
            _outline.transform.localScale = new Vector3(_size.x * 0.1f * 1.1f, 1, _length * 0.1f * 1.1f) * _global_scale;
        }
        // Stop is always first. Left and Right are added only when a Left texture exists, so the
        // array holds one or three frames.
        List<Texture> _light_frames = new List<Texture>();
        _light_frames.Add((Texture)Resources.Load(_path_prefix + "Stop", typeof(Texture)));//On
        Texture _left_tex = (Texture)Resources.Load(_path_prefix + "Left", typeof(Texture));
        if (_left_tex != null) {
            _light_frames.Add(_left_tex);
            _light_frames.Add((Texture)Resources.Load(_path_prefix + "Right", typeof(Texture)));
        }

        // The shadow constant is passed in the slot that CreateReservedPrefabs later copies from
        // Width.
        TrafficPrefab _tp = new TrafficPrefab(_name, _prefab.transform, SHADOW_REAL_SIZE, _length, _big_vehicles.Contains(_name), _light_frames.ToArray());
        LoadedPrefabs.Add(_tp);
    }

    /// <summary>
    /// Makes two clones of each loaded model, so 15 loaded models give 30 reserves. Clones copy the
    /// children already added by LoadTrafficCarPrefab. RentModel calls this only while
    /// ReservedPrefabs is empty.
    /// </summary>
    void CreateReservedPrefabs() {
        for (int i = 0; i < LoadedPrefabs.Count; i++) {
            TrafficPrefab _source = LoadedPrefabs[i];

            for (int j = 0; j < 2; j++) {//2 reserved prefabs per source
                GameObject _prefab = Instantiate<GameObject>(_source.TF.gameObject);
                TrafficPrefab _tp = new TrafficPrefab(_source.Name, _prefab.transform, _source.Width, _source.Length, _source.BigSize, _source.EmissionsTexs);
                ReservedPrefabs.Add(_tp);
            }
        }
    }

    /// <summary>
    /// Returns the neighbouring lanes in a random order, keeping only those in range that
    /// IsLineCounterFlow accepts. With 7 lanes and NDLinesCount 3, lane 1 gives 0 and 2 in either
    /// order, while lane 3 gives only 2.
    /// </summary>
    List<int> GenerateSideListList(int _cur_line) {
        List<int> _side_lines = new List<int>();
        int _side1 = _cur_line - 1;
        int _side2 = _cur_line + 1;
        if (UnityEngine.Random.RandomRange(0, 2) == 1) {
            _side1 = _side2;
            _side2 = _cur_line - 1;
        }
        if (_side1 >= 0 && _side1 <= TotalLinesCount - 1) {
            if (IsLineCounterFlow(_side1)) {
                _side_lines.Add(_side1);
            }
        }
        if (_side2 >= 0 && _side2 <= TotalLinesCount - 1) {
            if (IsLineCounterFlow(_side2)) {
                _side_lines.Add(_side2);
            }
        }
        return _side_lines;
    }

    //check obstacles +
    //if no obstacles:
    //    return [1,0]//-1 - skip, 0 - no line change, +line change
    //else:
    //    check all right ones // other ones, is there obstacle in both
    //    if there is obstacle: return [-1,0]//-1 - skip, 0 - no line change, +line change
    //    else: return both lane changing 
    public int[] GetInputForAI(Vector3 _ai_pos, float _speed_kmh, int _cur_line) {
        // The second element holds a lane choice, not a brake amount: target lane + 1, made
        // negative when that lane's index is below the current lane's. For example, from lane 2
        // choosing lane 1 gives -2, and choosing lane 3 gives 4.
        int _line_change_input = 1;
        int _braking_input = 0;
        // At 100 km/h k is 0.5, so a blocker counts within max(20, 10) = 20 m and a side lane is
        // blocked by a car starting within max(15, 15) = 15 m.
        float _speed_k = Mathf.Min(_speed_kmh / 200, 1);
        float _min_z_distance_to_change_lane = Math.Max(40 * _speed_k, 10);
        float _min_z_distance_to_line = Math.Max(30 * _speed_k, 15);
        List<int> _side_lines = GenerateSideListList(_cur_line);
        List<Obstacle> _obstacles = new List<Obstacle>();
        for (int i = 0; i < ActiveCars.Count; i++) {
            TrafficCar _car = ActiveCars[i];
            if (_car.LineID == _cur_line || _side_lines.Contains(_car.LineID)) {
                Obstacle _obs = new Obstacle(_car.LineID, _car.Length, _car.GetZPos(), _car.TargetSpeed);
                _obstacles.Add(_obs);
            }
        }
        // The player is also treated as an obstacle, 5 m long, in the lane it reports.
        Obstacle _obs_player = new Obstacle(CarC.GetLineID(), 5, CarC.CarTF.position.z, CarC.GetCurrentSpeedKMH());
        _obs_player.Player = true;

        _obstacles.Add(_obs_player);

        bool _obstacle_is_present = false;
        bool _player_close = false;
        for (int i = 0; i < _obstacles.Count; i++) {
            Obstacle _cur = _obstacles[i];
            if (_cur.LineID == _cur_line) {//clear obstacles
                float _distance = _cur.ZPoz - _ai_pos.z;//>0 in front
                // Turns center distance into distance to the near end: half the length is
                // subtracted ahead and added behind.
                _distance += _cur.Length / 2 * (_distance < 0 ? 1 : -1);
                if (_cur.Player) {
                    // The player counts as close within 15 m of either end, even when behind the
                    // AI car.
                    _player_close = _cur.Player && Mathf.Abs(_distance) < 15;
                }

                // Only an obstacle ahead and within the change-lane distance blocks; the loop
                // stops at the first one found.
                if (_distance > 0 && _distance < _min_z_distance_to_change_lane) {
                    _obstacle_is_present = true;
                    break;
                }
            }
        }
        if (_obstacle_is_present || _player_close) {
            // Per side lane: 0 means blocked; otherwise it is the start distance of the last
            // obstacle ahead that was scanned, or float.MaxValue if none. A lane is blocked when
            // the AI's z is inside an obstacle padded 5 m behind and 7 m ahead, when an obstacle
            // starts within the line distance ahead, or when one ended less than 6 m behind.
            List<float> _distances_to_close_obs_on_side_line = new List<float>();
            for (int i = 0; i < _side_lines.Count; i++) {
                _distances_to_close_obs_on_side_line.Add(float.MaxValue);
                for (int j = 0; j < _obstacles.Count; j++) {
                    Obstacle _cur = _obstacles[j];
                    if (_cur.LineID == _side_lines[i]) {//obstacle in side line
                        float start = _cur.ZPoz - _cur.Length / 2 - 5;
                        float end = _cur.ZPoz + _cur.Length / 2 + 7;
                        float _start_distance = start - _ai_pos.z;//>0 in front
                        float _end_distance = end - _ai_pos.z;//>0 in front
                        if ((_ai_pos.z < end && _ai_pos.z > start) || (_start_distance > 0 && _start_distance < _min_z_distance_to_line) || _end_distance < 0 && _end_distance > -6) {
                            _distances_to_close_obs_on_side_line[i] = 0;
                            break;
                        } else if (_start_distance > 0) {
                            _distances_to_close_obs_on_side_line[i] = _start_distance;
                        }
                    }
                }
            }
            // With two side lanes the one with the larger clear distance wins, and a tie goes to
            // the second. Both blocked means -1.
            if (_distances_to_close_obs_on_side_line.Count == 2) {
                if (_distances_to_close_obs_on_side_line[0] == 0 && _distances_to_close_obs_on_side_line[1] == 0) {
                    _line_change_input = -1;
                } else if (_distances_to_close_obs_on_side_line[0] > _distances_to_close_obs_on_side_line[1]) {
                    _braking_input = _side_lines[0] + 1;
                } else {
                    _braking_input = _side_lines[1] + 1;
                }
            } else if (_distances_to_close_obs_on_side_line.Count == 1) {
                if (_distances_to_close_obs_on_side_line[0] == 0) {
                    _line_change_input = -1;
                } else {
                    _braking_input = _side_lines[0] + 1;
                }
            } else {
                _line_change_input = -1;
            }
            // When only the nearby player caused the check, the result goes back to 1 even if no
            // side lane is free.
            if (_line_change_input == -1 && !_obstacle_is_present) {
                _line_change_input = 1;
            }
        }
        if (_braking_input != 0 && _braking_input < _cur_line + 1) {
            _braking_input = -_braking_input;
        }
        return new int[] { _line_change_input, _braking_input };
    }

    public void CreateNewTrafficGroup(bool _normal_direction) {
        List<int> _lines = new List<int>();
        // With 7 lanes and NDLinesCount 3, a normal-direction group gets lanes 4, 5 and 6 and the
        // other direction gets 0 to 3.
        int _start_line = _normal_direction ? TotalLinesCount - NDLinesCount : 0;
        int _end_line = _normal_direction ? TotalLinesCount : TotalLinesCount - NDLinesCount;
        for (int i = _start_line; i < _end_line; i++) {
            _lines.Add(i);
        }
        int _lines_count = _end_line - _start_line;
        // New groups start 50 units beyond the camera's far z, so their cars appear outside the
        // view.
        float _offset = CameraTF.position.z + CameraDepth + 50;
        TrafficGroup _tg = new TrafficGroup(_lines.ToArray(), _normal_direction, CurrentCarsByTGLength, _offset);
        ActiveGroups.Add(_tg);
    }
    
    public float GetCameraFatherestZ() {
        return CameraTF.position.z + CameraDepth;
    }

    public float GetCameraClosestZ() {
        return CameraTF.position.z;
    }
    
    /// <summary>
    /// Prefers an unused loaded model, filtering out big vehicles when they are not allowed. If
    /// none fits, it builds the reserve pool the first time and picks from unused reserves. It
    /// returns null when nothing fits, and only on success is the car added to ActiveCars and the
    /// model marked in use.
    /// </summary>
    public TrafficPrefab RentModel(TrafficCar _car, bool _can_I_take_big_size_car) {
        List<int> _suitable_models = new List<int>();
        for (int i = 0; i < LoadedPrefabs.Count; i++) {
            if (!LoadedPrefabs[i].IsUsing) {
                if (!_can_I_take_big_size_car && LoadedPrefabs[i].BigSize) {
                    Debug.LogWarning("skip big size car");
                } else {
                    _suitable_models.Add(i);
                }
            }
        }
        TrafficPrefab _model;
        int _id;

        if (_suitable_models.Count == 0) {
            if (ReservedPrefabs.Count == 0) {
                CreateReservedPrefabs();
                Debug.Log("!!!! CreateReservedPrefabs");
            }
            for (int i = 0; i < ReservedPrefabs.Count; i++) {
                if (!ReservedPrefabs[i].IsUsing) {
                    if (!_can_I_take_big_size_car && ReservedPrefabs[i].BigSize) {
                        continue;
                    }
                    _suitable_models.Add(i);
                }
            }
            if (_suitable_models.Count == 0) {
                Debug.LogError("there are not reserved cars");
                return null;
            }

            _id = UnityEngine.Random.RandomRange(0, _suitable_models.Count);
            _model = ReservedPrefabs[_suitable_models[_id]];
        } else {
            _id = UnityEngine.Random.RandomRange(0, _suitable_models.Count);
            _model = LoadedPrefabs[_suitable_models[_id]];
        }
        ActiveCars.Add(_car);
        _model.IsUsing = true;
        return _model;
    }

    /// <summary>
    /// Frees the model for RentModel and hides it at the origin; the car itself stays in
    /// ActiveCars.
    /// </summary>
    public void RetrieveModel(TrafficPrefab _tp) {
        _tp.TF.gameObject.SetActive(false);
        _tp.IsUsing = false;
        _tp.Disable();
        _tp.TF.position = Vector3.zero;
    }


    bool IsLaneAvailableToChangingLine(int _potential_line, float _car_z, float _car_length) {
        for (int i = 0; i < ActiveCars.Count; i++) {
            TrafficCar _car = ActiveCars[i];
            if (_car.LineID == _potential_line) {
                // The gap is the distance between the two cars' ends, so a bumper-to-bumper gap
                // under 15 m blocks the lane.
                float _dist = Mathf.Abs(_car_z - _car.GetZPos()) - _car_length / 2 - _car.Length / 2;
                if (_dist < 15) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the lowest-index lane where no car's near end is within 10 m of _z. With _ai set,
    /// the player's lane is skipped when the player is within 12.5 m of its center. If every lane
    /// is taken it returns TotalLinesCount - 1, and -1 only when there are no lanes.
    /// </summary>
    public int FindFreeLine(float _z, bool _ai = false) {
        int _new_line = -1;
        for (int i = 0; i < TotalLinesCount; i++) {
            _new_line = i;
            if (_ai && CarC.GetLineID() == _new_line && Mathf.Abs(CarC.GetZPos() - _z) - 2.5f < 10) {
                continue;
            }
            bool _is_free = true;
            for (int j = 0; j < ActiveCars.Count; j++) {
                TrafficCar _car = ActiveCars[j];
                if (_car.LineID == _new_line && Mathf.Abs(_car.GetZPos() - _z) - _car.Length / 2 < 10)
                    _is_free = false;
            }
            if (_is_free) {
                return _new_line;
            }
        }
        return _new_line;
    }

    float HeavyFunctionsTimer;
    /// <summary>
    /// Order per frame: countdowns, group spawning, model updates, moving and culling cars, the
    /// quarter-second AI pass, and the lane delay timer.
    /// </summary>
    public void CustomUpdate() {
        if (!Initialised) {
            return;
        }
        UpdateDesityDiffTimers();

        if (ActiveGroups.Count > 0) {
            int _empty_group_id = -1;
            // For each direction, a new group is added once the camera's far z is within 30 of the
            // farthest non-empty group. With no group in that direction the maximum stays -1, so
            // one spawns whenever the far z is above -31. Only the last empty group found is
            // removed each frame.
            for (int m = 0; m < (TwoWayMode ? 2 : 1); m++) {
                float _max_distance_for_nd = -1;
                bool _normal_direction = m == 1 ? false : true;
                for (int i = 0; i < ActiveGroups.Count; i++) {
                    if (ActiveGroups[i].Empty) {
                        _empty_group_id = i;
                        continue;
                    }
                    if (ActiveGroups[i].NormalDirection == _normal_direction) {
                        float _dist = ActiveGroups[i].GetFarthestZPosition();
                        if (_max_distance_for_nd == -1 || _dist > _max_distance_for_nd) {
                            _max_distance_for_nd = _dist;
                        }
                    }
                }
                if (!Disabled && GetCameraFatherestZ() > _max_distance_for_nd - 30) {
                    CreateNewTrafficGroup(_normal_direction);
                }
            }
            if (_empty_group_id != -1) {
                ActiveGroups.RemoveAt(_empty_group_id);
            }
        }
        for (int i = 0; i < LoadedPrefabs.Count; i++) {
            if (LoadedPrefabs[i].IsUsing) {
                LoadedPrefabs[i].Update();
            }
        }
        for (int i = 0; i < ReservedPrefabs.Count; i++) {
            if (ReservedPrefabs[i].IsUsing) {
                ReservedPrefabs[i].Update();
            }
        }

        List<TrafficCar> _to_delete_list = new List<TrafficCar>();
        for (int i = 0; i < ActiveCars.Count; i++) {
            TrafficCar _car = ActiveCars[i];
            float _z = _car.GetZPos();
            // A car is moved actively once its rear end is within 40 beyond the camera's far z. It
            // is destroyed when its front end falls 20 behind the camera.
            bool _need_to_be_active = (_z - _car.Length / 2) < GetCameraFatherestZ() + 40;
            _car.Move(_need_to_be_active);
            if (_z + _car.Length / 2 < GetCameraClosestZ() - 20) {
                _car.Destroy();
                _to_delete_list.Add(_car);
            }
        }
        for (int i = 0; i < _to_delete_list.Count; i++) {
            ActiveCars.Remove(_to_delete_list[i]);
        }

        HeavyFunctionsTimer -= Time.deltaTime;
        // The costlier checks run at most every 0.25 s rather than every frame.
        if (HeavyFunctionsTimer <= 0) {
            HeavyFunctionsTimer = 0.25f;
            // Each tick allows at most one random lane change and one random brake, because the
            // flags are cleared after the first success.
            bool _try_random_change_lane = LastLaneChangingTimer < 0;
            bool _try_random_brake = LastBrakeTimer < 0;
            for (int i = 0; i < ActiveCars.Count; i++) {
                TrafficCar _car = ActiveCars[i];
                float _z_poz = _car.GetZPos();

                // Only cars 40 to 90 m ahead of the player that have turn lights and are not
                // flagged as bus or fire truck may change lanes at random, and only into a lane
                // where IsLaneAvailableToChangingLine finds a 15 m gap.
                if (_try_random_change_lane && !_car.Prefab.IsBusOrFireTruck && _car.Prefab.IsTurnLightsExist  && _z_poz > CarC.GetZPos() + 40 && _z_poz < CarC.GetZPos() + 90) {
                    List<int> _side_lines = GenerateSideListList(_car.LineID);
                    int _target_line = -1;
                    for (int j = 0; j < _side_lines.Count; j++) {
                        if (!IsLaneAvailableToChangingLine(_side_lines[j], _z_poz, _car.Length)) {
                            continue;
                        }
                        _target_line = _side_lines[j];
                        break;
                    }
                    if (_target_line != -1) {
                        _car.ChangeLane(RoadController.RoadLineXs[_target_line], _target_line, CarC.GetCurrentSpeedKMHWithNitroBoost());
                        Debug.Log("!!! random line change");
                        LastLaneChangingTimer = RandomLaneChangePeriod;
                        _try_random_change_lane = false;
                    }
                }
                // Halves the speed of one cruising car 20 to 60 m ahead of the player that is not
                // changing lanes.
                if (_try_random_brake && _z_poz > CarC.GetZPos() + 20 && _z_poz < CarC.GetZPos() + 60 && !_car.WhileChangingLane && _car.TargetSpeed == _car.Speed) {
                    _car.StartBrakeTo(_car.Speed / 2);
                    Debug.Log("!!! random brake");
                    LastBrakeTimer = RandomBrakePeriod;
                    _try_random_brake = false;
                }

                // Follow braking applies only to cruising cars. A same-lane car with a lower
                // target speed counts when it lies at greater z in counter-flow lanes, or at
                // smaller z otherwise. The player and, in Boss mode, each boss count when slower
                // and at greater z.
                if (_car.TargetSpeed == _car.Speed) {
                    List<Obstacle> _obstacles = new List<Obstacle>();
                    for (int j = 0; j < ActiveCars.Count; j++) {
                        TrafficCar _other_car = ActiveCars[j];
                        if (_other_car == null || _other_car.TF == null) {
                            continue;
                        }
                        int _other_line = _other_car.LineID;
                        if (_other_line == _car.LineID && i != j) {
                            float _other_z_poz = _other_car.GetZPos();
                            if (IsLineCounterFlow(_other_line) && _other_z_poz > _z_poz || !IsLineCounterFlow(_other_line) && _other_z_poz < _z_poz) {
                                if (_other_car.TargetSpeed < _car.TargetSpeed) {
                                    _obstacles.Add(new Obstacle(_other_line, _other_car.Length, _other_z_poz, _other_car.Speed));
                                }
                            }
                        }
                    }
                    if (_car.LineID == CarC.GetLineID() && CarC.GetCurrentSpeedMS() < _car.TargetSpeed && CarC.GetZPos() > _car.GetZPos()) {
                        _obstacles.Add(new Obstacle(CarC.GetLineID(), 5, CarC.GetZPos(), CarC.GetCurrentSpeedMS()));
                    }

                    if (GC.Mode == RaceType.Boss) {
                        List<CarController> _boss_ai = GC.GetBossesAsObstacles();
                        if (_boss_ai != null) {
                            for (int n = 0; n < _boss_ai.Count; n++) {
                                CarController _boss_cur = _boss_ai[n];
                                if (_car.LineID == _boss_cur.GetLineID() && _boss_cur.GetCurrentSpeedMS() < _car.TargetSpeed && _boss_cur.GetZPos() > _car.GetZPos()) {
                                    _obstacles.Add(new Obstacle(_boss_cur.GetLineID(), 5, _boss_cur.GetZPos(), _boss_cur.GetCurrentSpeedMS()));
                                }
                            }
                        }
                    }

                    for (int j = 0; j < _obstacles.Count; j++) {
                        Obstacle _cur = _obstacles[j];
                        int _obs_line = _cur.LineID;
                        if (_obs_line == _car.LineID) {
                            float _obs_z_poz = _cur.ZPoz;
                            float _dist = Mathf.Abs(_obs_z_poz - _z_poz) - _cur.Length / 2 - _car.Length / 2;
                            // An end-to-end gap under 25 m makes the car brake to 2 below the
                            // obstacle's speed.
                            if (_dist < 25) {
                                _car.StartBrakeTo(_cur.Speed - 2);
                            }
                        }
                    }
                }
            }
        }
        // Ends the lane block set by ClearTrafficAheadAI, clamping the timer at 0 and the lane
        // back to -1.
        if (DelayTimerTrafficCreation > 0) {
            DelayTimerTrafficCreation -= Time.deltaTime;
            if (DelayTimerTrafficCreation <= 0) {
                DelayTimerTrafficCreation = 0;
                DelayLineTrafficCreation = -1;
            }
        }
    }

    public void SetOutlinesVisibility(bool _state) {
        for (int i = 0; i < ActiveCars.Count; i++) {
            ActiveCars[i].SetOutlineVisibility(_state);
        }
    }

    /// <summary>
    /// Takes the nearest car in lane 1 or 2 that is 40 to 80 m beyond the camera's far z. It
    /// projects where cars will be once the player reaches it, with 20% extra time. If a same-flow
    /// neighbour in lanes 1 to 2 will be within 20 m and closing, the faster car's lane is pushed
    /// forward from just behind that car.
    /// </summary>
    public void FindDeadEnd() {
        float _pos_z = GetCameraFatherestZ();
        TrafficCar _car = null;
        float _closest_z = -1;
        for (int j = 0; j < ActiveCars.Count; j++) {
            TrafficCar _tc = ActiveCars[j];
            float _z_poz = _tc.GetZPos();
            bool _appropriate_car = _z_poz > _pos_z + 40 && _z_poz < _pos_z + 80;
            if (_appropriate_car && _tc.LineID > 0 && _tc.LineID < 3) {
                if (_closest_z == -1 || _z_poz < _closest_z) {
                    _closest_z = _z_poz;
                    _car = _tc;
                }
            }
        }
        if (_car != null) {
            int _moved_line = -1;
            float _move_distance = 0;
            float _move_from_z = 0;
            int _car_line = _car.LineID;
            float _car_z = _car.GetZPos();

            float _speed_different = CarC.GetCurrentSpeedKMH() / 3.6f - _car.TargetSpeed;
            // A non-positive speed gap is replaced by 2, so the time stays finite and positive and
            // the check below always passes.
            if (_speed_different <= 0) {
                _speed_different = 2;
            }
            if (_speed_different > 0) {
                // Example: the player at 180 km/h is 50 m/s; against a target of 20 m/s the gap is
                // 30, so a car 150 m ahead gives 5 s, or 6 s after the 1.2 factor.
                float _time = (_car_z - CarTF.position.z) / _speed_different;
                _time *= 1.2f;
                _car_z += (_car.TF.forward * _car.TargetSpeed * _time).z;
                int[] _side_lines = new int[] { _car_line - 1, _car_line + 1 };
                bool _shift = false;
                for (int i = 0; i < _side_lines.Length; i++) {
                    int _side_line = _side_lines[i];
                    if (_side_line > 0 && _side_line < 3 && IsLineCounterFlow(_car_line) == IsLineCounterFlow(_side_line)) {
                        if (_shift) {
                            break;
                        }
                        for (int j = 0; j < ActiveCars.Count; j++) {
                            TrafficCar _tc = ActiveCars[j];
                            if (_tc.LineID != _side_line) {
                                continue;
                            }
                            // A car shifted once is not chosen again as the neighbour to move.
                            if (_tc.AlreadyMoved) {
                                continue;
                            }
                            float _z_poz = _tc.GetZPos();
                            bool _appropriate_car = _z_poz > _pos_z + 40 && _z_poz < _pos_z + 100;
                            _z_poz += (_tc.TF.forward * _tc.TargetSpeed * _time).z;
                            if (_appropriate_car) {
                                float _dist = Mathf.Abs(_car_z - _z_poz) - _car.Length / 2 - _tc.Length / 2;
                                bool _approaching = (_car_z < _z_poz && _car.TargetSpeed > _tc.TargetSpeed) || (_car_z > _z_poz && _tc.TargetSpeed > _car.TargetSpeed);
                                if (_dist < 20 && _approaching) {
                                    if (_tc.TargetSpeed > _car.TargetSpeed) {
                                        _moved_line = _tc.LineID;
                                        _move_from_z = _tc.GetZPos() - 5;
                                        _tc.AlreadyMoved = true;
                                        // Ahead of the other car the shift is 30 - gap, so a 10 m
                                        // gap moves it 20 m; behind, it is gap + 20.
                                        _move_distance = _z_poz > _car_z ? 30 - _dist : _dist + 20;
                                    } else {
                                        _moved_line = _car.LineID;
                                        _move_from_z = _car.GetZPos() - 5;
                                        _car.AlreadyMoved = true;
                                        _move_distance = _car_z > _z_poz ? 30 - _dist : _dist + 20;
                                    }
                                    Debug.Log("_moved_line = " + _moved_line);
                                    Debug.Log("_move_distance = " + _move_distance);
                                    _shift = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (_moved_line != -1) {
                    // The shift is applied one frame later through the coroutine, to every car in
                    // that lane from 5 m behind the chosen car's old z onward.
                    StartCoroutine(DoInNextFrame(new Action(()=> {
                        for (int i = 0; i < ActiveCars.Count; i++) {
                            TrafficCar _tc = ActiveCars[i];
                            float _z_poz = _tc.GetZPos();
                            if (_tc.LineID == _moved_line && _z_poz > _move_from_z) {
                                _tc.TF.position += new Vector3(0, 0, _move_distance);
                            }
                        }
                        Debug.LogWarning("!!!!!! success moved");
                    })));
                }
            }
        }
    }

    /// <summary>
    /// Lanes below NDLinesCount count as counter flow.
    /// </summary>
    public bool IsLineCounterFlow(int _id) {
        return _id < NDLinesCount;
    }

    /// <summary>
    /// Waits one frame and then runs the action; the yields after it do no further work.
    /// </summary>
    IEnumerator DoInNextFrame(Action _act) {
        yield return null;
        _act();
        yield return new WaitForSeconds(0.02f);
        yield return null;
    }
}
