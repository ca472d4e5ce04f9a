using UnityEngine;

public class CarController : MonoBehaviour {
    public AnimationCurve AccelCurve;

    [HideInInspector]
    public Transform CarTF;
    GameObject CarGO;
    Transform CarBodyTF;

    [HideInInspector]
    public InitializeVisualTuning VisTunControl;
    [HideInInspector]
    public CarSoundController SoundControl;

    public Color[] RivalsColors;

    #region car behaviour settings
    float X_ACCEL_MAX_ANGLE = 1.5f;
    float X_ACCEL_REACH_SPEED = 6f;

    float X_PLAIN_REACH_SPEED = 2f;

    float X_BRAKE_MAX_ANGLE = 3f;
    float X_BRAKE_REACH_SPEED = 13f;

    float Z_VEER_H_MAX_ANGLE = 8f;
    float X_SHIFT_REACH_SPEED = 3f;
    float[] X_SHIFT_SPEEDS;
    float X_FIND_SHIFT_LAST_CAR_SPEED;
    float X_FIND_SHIFT_LAST_NEAR_SPEED;

    float BASE_MAX_SPEED = 200f;
    float MAX_SPEED = 200f;
    float ACCEL_TIME = 50f;
    const float Z_MSP_FOR_MAX_STEER = 0.85f;
    float MAX_STEER_MS_SPEED;
    float Z_VEER_H_REACH_SPEED = 8f;
    float Z_VEER_S_MAX_ANGLE = 7f;
    float Z_VEER_S_REACH_SPEED = 3f;

    float BRAKE_FORCE;
    float Z_PLAIN_H_REACH_SPEED = 2.8f;
    float Z_PLAIN_S_REACH_SPEED = 3.5f;

    const float CAR_LENGTH_THRESHOLD = 4.5f;
    const float RECOVERING_AFTER_CRASH_TIME = 3f;
    const float RECOVERING_AFTER_CRASH_FLICKER_TIME = 0.2f;
    #endregion

    const int FIND_SPEED_ACCURACY = 50;
    float FIND_SPEED_ACCURACY_STEP;

    float _before_x_plain_h_value;
    bool _while_inertia;
    bool _after_inertia;

    float CurrentSpeed;
    float AccelCurveX;
    float[] AccelCurvePeriods;

    InputController InputC;
    RoadController RC;

    Transform[] TiresTF;
    float CurrentTiresAngle;
    int SkiddingMode = 2;
    TrailRenderer[] RearWheelsTrails;
    ParticleSystem[] RearWheelsSmokes;
    float ForceDisabledSkiddingTimer;

    GameObject OvertakeMarkerGO;
    float OvertakeMarkerTimer = 0f;

    bool AI;
    bool AI_LineChanging;
    float AI_LineChanginTimer;
    float AI_LineChanginLimit;
    float AI_LineChangingDirection = 0f;
    float AI_GetInputTimer;
    float AI_SavedAccel = 0f;

    Transform UIPivot;

    CarXAngleMode XAngleMode;
    CarZAngleMode ZAngleMode;

    float CheckRealSpeedTimer;
    float CheckRealSpeedPos;

    bool NitroEnabled;
    float NitroAchieveBoostTimer;

    bool RecoveringAfterCrashState;
    float RecoveringAfterCrashTotalTimer;
    float RecoveringAfterCrashFlickerTimer;

    float CurrentTireSteerAngle;

    bool BrakeLightsState;

    bool StopAfterCrashMode;
    bool Disabled;

    public void Init(float _start_z_pos, int _line, CarDBInfo _car_data, CarVisTunData _vtd, float _max_speed, float _steerv, float _brakev, float _accel_time, string _ai_name = "", Sprite _ai_photo = null)
    {
        AI = _ai_name != string.Empty;
        CarTF = transform.root;
        CarGO = CarTF.gameObject;
        CarBodyTF = CarTF.Find("Body");
        CarTF.position = new Vector3(RoadController.RoadLineXs[_line], RoadController.RoadYpos, _start_z_pos);

        KGFUtility.SetLayerRecursively(CarGO.gameObject, LayerMask.NameToLayer("Car"));

        VisTunControl = transform.root.gameObject.AddComponent<InitializeVisualTuning>();
        VisTunControl.Init(_car_data.Name, AI);

        if(AI)
        {
            _vtd.BodyKitID = -5;
            _vtd.BodyColor = RivalsColors[Random.RandomRange(0, RivalsColors.Length)];

            //body kit
            if(Random.RandomRange(0, 2)== 0)
            {
                _vtd.SpoilerID = Random.RandomRange(0, 16);
                _vtd.SpoilerLength = 1f;
                _vtd.SpoilerHeight = 1f;
            }

            //neon
            if(Random.RandomRange(0, 3)== 0)
            {
                Color[] _colors = new Color[]{Color.red, Color.green, Color.blue, Color.yellow, Color.magenta};
                _vtd.NeonType = NeonTypeE.Flickering;
                _vtd.NeonColor = _colors[Random.RandomRange(0, _colors.Length)];
            }
        }

        VisTunControl.InitializeVisTun(_vtd);
        VisTunControl.SetRaceProjectorLayer();

        float _susp_k = Mathf.Min(1f, _vtd.SuspDistance*2f);
        Z_VEER_H_MAX_ANGLE = Z_VEER_H_MAX_ANGLE - Z_VEER_H_MAX_ANGLE*0.25f*(1f - _susp_k);
        Debug.Log("!!!Z_VEER_H_MAX_ANGLE "+Z_VEER_H_MAX_ANGLE);

        if(!AI)
        {
            SoundControl = gameObject.GetComponent<CarSoundController>();
            SoundControl.InitializeAudio(_car_data.SoundType);
        }

        Rigidbody _rb = CarGO.GetComponent<Rigidbody>();
        _rb.useGravity = false;
        _rb.isKinematic = true;
        _rb.interpolation = RigidbodyInterpolation.None;

        CarTF.Find("Collider").GetComponent<MeshCollider>().enabled = false;
        if(MakePromoMode.Active && !MakePromoMode.Video)
        {
            CarTF.Find("Collider").GetChild(0).GetComponent<MeshCollider>().enabled = false;
        }

        if(AI)
        {
            CarTF.Find("Collider").GetChild(0).gameObject.tag = "Opponent";
            CarTF.Find("Collider").GetChild(0).gameObject.GetComponent<MeshCollider>().isTrigger = true;

            Destroy(CarTF.gameObject.GetComponent<Rigidbody>());
        }

        BeforeRaceInfo _bri = MiddleSceneData.BeforeRaceData;
        Debug.Log("Car Parameters "+KGFUtility.JoinToString<float>(new System.Collections.Generic.List<float>(_bri.CurrentParams), ","));

        MAX_SPEED = _max_speed;
        ACCEL_TIME = _accel_time;

        BASE_MAX_SPEED = MAX_SPEED;

        MAX_STEER_MS_SPEED = 4f + (_steerv - 20f)/80f*12f;
        BRAKE_FORCE = 100f + (_brakev - 20f)/80f*300f;

        Debug.Log("MAX_STEER_MS_SPEED "+MAX_STEER_MS_SPEED);
        Debug.Log("BRAKE_FORCE "+BRAKE_FORCE);

        XAngleMode = CarXAngleMode.Plain;

        InputC = FindObjectOfType<InputController>();
        RC = FindObjectOfType<RoadController>();

        if(!AI)
        {
            CarTF.gameObject.AddComponent<CarCollisionController>().Init(RC);
            CurrentSpeed = MAX_SPEED*0.5f;
        }
        else
        {
            CurrentSpeed = MAX_SPEED*0.95f;
        }

        Transform _block_tf = CarTF.Find("RaceSceneCarBlock");

        GameObject _reflection_go = _block_tf.Find("Reflection Probe").gameObject;
        if(!AI)
        {
            CarRealtimeReflection _crr = CarGO.AddComponent<CarRealtimeReflection>();
            _crr.Init(_reflection_go, MakePromoMode.Active || SettingsController.Data.RRState);
        }
        else
        {
            Destroy(_reflection_go);
        }

        OvertakeMarkerGO = _block_tf.Find("OvertakeMarker").gameObject;
        OvertakeMarkerGO.SetActive(false);

        GameObject _marker_photo_go = _block_tf.Find("Photo").gameObject;
        if(_ai_photo == null)
        {
            _marker_photo_go.SetActive(false);
        }

        if(AI)
        {
            OvertakeMarkerGO.SetActive(true);

            Vector3 _locpos = OvertakeMarkerGO.transform.localPosition;
            _locpos.x = 0f;
            OvertakeMarkerGO.transform.localPosition = _locpos;

            TextMesh _mrktextmesh = OvertakeMarkerGO.GetComponent<TextMesh>();
            _mrktextmesh.text = _ai_name.Replace(" ", "\n");
            _mrktextmesh.alignment = TextAlignment.Center;
            _mrktextmesh.anchor = TextAnchor.MiddleCenter;

            _marker_photo_go.GetComponent<SpriteRenderer>().sprite = _ai_photo;
        }

        UIPivot = _block_tf.Find("UIPivot");

        if(!AI)
        {
            float _cl = _bri.CarLength;
            float _doff = _cl > CAR_LENGTH_THRESHOLD ? (_cl - CAR_LENGTH_THRESHOLD)/X_ACCEL_MAX_ANGLE : 0f;
            UIPivot.localPosition -= new Vector3(0f, 0f, _doff);
        }

        AccelCurveX = -1f;

        int _periods_count = FIND_SPEED_ACCURACY;
        FIND_SPEED_ACCURACY_STEP = 1f/(float)_periods_count;
        float _curve_period = 0f;
        AccelCurvePeriods = new float[_periods_count];
        for(int i = 0; i < _periods_count; i++)
        {
            _curve_period = FIND_SPEED_ACCURACY_STEP*(i+1);
            AccelCurvePeriods[i] = AccelCurve.Evaluate(_curve_period)*MAX_SPEED;
        }
        System.Collections.Generic.List<float> _shift_speeds = new System.Collections.Generic.List<float>();
        int _keyframes_count = AccelCurve.keys.Length;
        for(int i = 1; i < _keyframes_count-1; i++)
        {
            bool _last_key = i % 2 == 1;
            if(_last_key)
            {
                _shift_speeds.Add(AccelCurve.Evaluate(AccelCurve.keys[i].time)*MAX_SPEED);
            }
        }
        X_SHIFT_SPEEDS = _shift_speeds.ToArray();

        CurrentTiresAngle = 0f;
        Transform _kit_tf = CarTF.Find("wheels_kit_standart");
        TiresTF = new Transform[4];
        RearWheelsSmokes = new ParticleSystem[2];
        RearWheelsTrails = new TrailRenderer[2];

        GameObject _wheel_fx_pref = (GameObject)Resources.Load("WheelFX", typeof(GameObject));
        for(int i = 0; i < _kit_tf.childCount; i++)
        {
            TiresTF[i] = _kit_tf.GetChild(i).GetChild(0);
            if(i > 1)
            {
                int _id = i-2;
                Transform _new_wheel_fx_tf = ((GameObject)Object.Instantiate(_wheel_fx_pref)).transform;
                _new_wheel_fx_tf.parent = TiresTF[i].parent;
                _new_wheel_fx_tf.localPosition = Vector3.zero;
                _new_wheel_fx_tf.localScale = Vector3.one;
                RearWheelsTrails[_id] = _new_wheel_fx_tf.Find("TrailPrefab").gameObject.GetComponent<TrailRenderer>();
                if(RearWheelsTrails[_id] != null)
                {
                    RearWheelsTrails[_id].enabled = false;
                }
                RearWheelsSmokes[_id] = _new_wheel_fx_tf.Find("TireSmoke").gameObject.GetComponent<ParticleSystem>();
                if(RearWheelsSmokes[_id] != null)
                {
                    RearWheelsSmokes[_id].enableEmission = false;
                }
            }
        }

        DisableSkiddingMode(0f, true);
    }

    public void CrashWithOpponent(GameObject _opponent_go)
    {
        CarController _cc = _opponent_go.transform.Find("RaceSceneCarBlock").Find("CarController").gameObject.GetComponent<CarController>();
        RT_RaceSoundController.Instance.PlayHit();
        _cc.EnableRecoveringAfterCrashMode();
        int _free_line = TrafficController.Instance.FindFreeLine(_cc.GetZPos(), true);
        if(_free_line > -1)
        {
            Vector3 _change_lineposition = _cc.CarTF.position;
            _change_lineposition.x = RoadController.RoadLineXs[_free_line];
            _cc.CarTF.position = _change_lineposition;
        }
        
        SetSpeed(GetCurrentSpeedKMH()*0.7f);
    }

    public Vector3 GetUIPivotPosition()
    {
        return UIPivot.position;
    }

    public bool GetRecoveringAfterCrashState()
    {
        return RecoveringAfterCrashState;
    }

    public void ShowOvertakeMarker(bool _left, float _reward)
    {
        if(AI)
        {
            return;
        }
        

        RC.TaskC.OvertakeHandler();

        OvertakeMarkerTimer = 0.5f;
        if(!MakePromoMode.Active)
        {
            OvertakeMarkerGO.SetActive(true);
        }
        Vector3 _locpos = OvertakeMarkerGO.transform.localPosition;
        _locpos.x = X_ACCEL_MAX_ANGLE * (_left ? -1f : 1f);
        OvertakeMarkerGO.transform.localPosition = _locpos;
        
        if(_reward != 0f)
        {
            OvertakeMarkerGO.GetComponent<TextMesh>().text = "+"+_reward.ToString();
        }
    }

    public InputController GetInputC()
    {
        return InputC;
    }

    public void EnableSkiddingMode(bool _left)
    {
        if(AI)
        {
            return;
        }

        if(Time.timeScale < 1f)
        {
            return;
        }

        int _left_or_right_mode = _left ? 1 : 2;
        if(_left_or_right_mode == SkiddingMode)
        {
            return;
        }

        SkiddingMode = _left_or_right_mode;


        float _start_vol = 0.8f + Mathf.Min(1f, (GetCurrentSpeedKMHWithNitroBoost() - 100f)/200f)*0.4f + Random.RandomRange(-0.05f, 0.05f);
        if(SoundControl != null)
        {
            SoundControl.PlaySkid(_start_vol);
        }

        for(int i = 0; i < 2; i++)
        {
            bool _left_case = _left && i == 0;
            bool _right_case = !_left && i == 1;
            bool _contribute = _left_case || _right_case;
            if(RearWheelsTrails[i] != null)
            {
                RearWheelsTrails[i].enabled = _contribute;
            }
            if(RearWheelsSmokes[i] != null)
            {
                RearWheelsSmokes[i].enableEmission = _contribute;
            }
        }
    }

    public void DisableSkiddingMode(float _timer = 0f, bool _forced = false)
    {
        if(!_forced && SkiddingMode <= 0)
        {
            return;
        }

        if(Time.timeScale < 1f)
        {
            return;
        }

        if(SoundControl != null)
        {
            SoundControl.StopSkid();
            if(SkiddingMode > 0)
            {
                SoundControl.PlayShortSkid();
            }
        }

        ForceDisabledSkiddingTimer = _timer;

        SkiddingMode = -1;
        for(int i = 0; i < 2; i++)
        {
            if(RearWheelsTrails[i] != null)
            {
                RearWheelsTrails[i].enabled = false;
            }
            if(RearWheelsSmokes[i] != null)
            {
                RearWheelsSmokes[i].enableEmission = false;
            }
        }
    }

    public float CalculateXCarAngle(float _accel)
    {
        float _xangle = CarBodyTF.localEulerAngles.x;
        if(_xangle > 180f)
        {
            _xangle -= 360f;
        }

        float _nonminus_xangle = Mathf.Abs(_xangle);
        float _x_sign = Mathf.Sign(_xangle);

        float _result_x_angle = _xangle;

        if(_accel > 0f)  //accelerating
        {
            if(XAngleMode != CarXAngleMode.Shift)
            {
                float _max_angle = X_ACCEL_MAX_ANGLE;

                float _cspd = GetCurrentSpeedKMH();
                if(_cspd > MAX_SPEED*0.8f)
                {
                    _max_angle = (1f - (_cspd - MAX_SPEED*0.8f)/(MAX_SPEED - MAX_SPEED*0.8f)) * X_ACCEL_MAX_ANGLE;
                }

                XAngleMode = CarXAngleMode.Acceleration;
                _xangle -= X_ACCEL_REACH_SPEED*_max_angle*Time.deltaTime;
                if(_xangle < -_max_angle)
                {
                    _xangle = -_max_angle;
                }
                _result_x_angle = _xangle;

                if(X_FIND_SHIFT_LAST_CAR_SPEED <= X_FIND_SHIFT_LAST_NEAR_SPEED && _cspd >= X_FIND_SHIFT_LAST_NEAR_SPEED)  //shifting
                {
                    XAngleMode = CarXAngleMode.Shift;

                    if(SoundControl != null)
                    {
                        SoundControl.PlayShift();
                    }
                }

                int _closest_shift_speed_id = -1;
                float _dist_to_closest_speed = -1f;
                for(int i = 0; i < X_SHIFT_SPEEDS.Length; i++)
                {
                    if(_closest_shift_speed_id == -1 || Mathf.Abs(X_SHIFT_SPEEDS[i] - _cspd) < _dist_to_closest_speed)
                    {
                        _dist_to_closest_speed = Mathf.Abs(X_SHIFT_SPEEDS[i] - _cspd);
                        _closest_shift_speed_id = i;
                    }
                }

                X_FIND_SHIFT_LAST_CAR_SPEED = _cspd;
                X_FIND_SHIFT_LAST_NEAR_SPEED = X_SHIFT_SPEEDS[_closest_shift_speed_id];
            }
            else
            {
                _xangle += X_SHIFT_REACH_SPEED*X_ACCEL_MAX_ANGLE*3f*Time.deltaTime;
                if(_xangle > X_PLAIN_REACH_SPEED)
                {
                    _xangle = X_PLAIN_REACH_SPEED;
                    XAngleMode = CarXAngleMode.Acceleration;
                }
                _result_x_angle = _xangle;
            }
        }
        else if(_accel == 0f)  //plain
        {
            XAngleMode = CarXAngleMode.Plain;

            _nonminus_xangle -= X_ACCEL_MAX_ANGLE*X_ACCEL_REACH_SPEED*Time.deltaTime;
            if(_nonminus_xangle < 0f)
            {
                _nonminus_xangle = 0f;
            }

            _result_x_angle = _nonminus_xangle * _x_sign;
        }
        else  //brake
        {
            XAngleMode = CarXAngleMode.Brake;

            _xangle += X_BRAKE_MAX_ANGLE*X_BRAKE_REACH_SPEED*Time.deltaTime;
            if(_xangle > X_BRAKE_MAX_ANGLE)
            {
                _xangle = X_BRAKE_MAX_ANGLE;
            }
            _result_x_angle = _xangle;
        }

        return _result_x_angle;
    }

    public float[] CalculateZAngles(float _input_steer)
    {
        float _tire_steer_angle = 0f;

        float _zangle = CarBodyTF.localEulerAngles.z;
        if(_zangle > 180f)
        {
            _zangle -= 360f;
        }

        float _nonminus_zangle = Mathf.Abs(_zangle);
        float _z_sign = Mathf.Sign(_zangle);

        float _yangle = CarTF.eulerAngles.y;
        if(_yangle > 180f)
        {
            _yangle -= 360f;
        }

        float _nonminus_turn_angle = Mathf.Abs(_yangle);
        float _y_sign = _yangle == 0f ? _input_steer : Mathf.Sign(_yangle);

        float _result_z_angle = _zangle;
        float _result_y_angle = _yangle;

        float _cspd = GetCurrentSpeedKMH();

        float _stable_handling_spd = 80f;

        float _nonstable_drifting_spd = 80f;
        float _stable_drifting_spd = 50f;

        float _drifting_velocity_k = Mathf.Min(1f, _cspd/_stable_handling_spd); // drifting start speed
        float _handling_velocity_k = Mathf.Max(0.2f, Mathf.Min(1f, _cspd/_nonstable_drifting_spd)); // handling speed (how car turns)
        float _suspension_velocity_k = Mathf.Max(0.2f, Mathf.Min(1f, _cspd/_stable_drifting_spd)); // suspension in turns

        float _simple_drift_spd_k = Mathf.Min(1f, _drifting_velocity_k);

        float _calculated_z_veer_h_max_angle = Z_VEER_H_MAX_ANGLE * _handling_velocity_k;
        float _calculated_z_veer_s_max_angle = Z_VEER_S_MAX_ANGLE * _suspension_velocity_k;
        bool _hard_steering = SettingsController.Data.ControlMode == ControlModeE.Default;

        if(_input_steer != 0f)  //while steering - z side lifting
        {
            _before_x_plain_h_value = 0f;
            _while_inertia = false;
            _after_inertia = false;

            float _twotimes_reaching_speed_sign = _input_steer != _y_sign ? 2f : 1f;

            float _real_z_veer_s_max_angle = _calculated_z_veer_s_max_angle;
            float _transform_k = 1f;

            if(!_hard_steering)
            {
                _transform_k = Mathf.Sqrt(Mathf.Abs(_input_steer));
            }

            _calculated_z_veer_h_max_angle *= _transform_k;
            _real_z_veer_s_max_angle = _calculated_z_veer_s_max_angle * _transform_k;

            //result z angle values
            float _real_steer_value = _simple_drift_spd_k * (_input_steer == _y_sign ? _input_steer : Mathf.Sign(_input_steer)*1f);

            float _result_y_sign = _y_sign;
            ZAngleMode = CarZAngleMode.Veer;
            _yangle += _real_steer_value*3f*_real_z_veer_s_max_angle*Time.deltaTime*_twotimes_reaching_speed_sign;
            _result_y_sign = _yangle == 0f ? _input_steer : Mathf.Sign(_yangle);

            if(Mathf.Abs(_yangle) > _real_z_veer_s_max_angle)
            {
                _yangle = _real_z_veer_s_max_angle * _result_y_sign;
            }
            _result_y_angle = _yangle;

            float _mult_spd_k = Mathf.Abs(_yangle)/_calculated_z_veer_s_max_angle*_result_y_sign;
            _zangle += _mult_spd_k*Z_VEER_H_REACH_SPEED*_calculated_z_veer_h_max_angle*Time.deltaTime*_twotimes_reaching_speed_sign;

            if(Mathf.Abs(_zangle) > _calculated_z_veer_h_max_angle)
            {
                _zangle = _calculated_z_veer_h_max_angle * _result_y_sign; 
            }
            _result_z_angle = _zangle;

            //tires rotation
            if(_hard_steering)
            {
                _tire_steer_angle = MAX_STEER_MS_SPEED*(Mathf.Sign(_mult_spd_k) * Mathf.Sqrt(Mathf.Abs(_mult_spd_k)))*_drifting_velocity_k;
            }
            else
            {
                _tire_steer_angle = MAX_STEER_MS_SPEED*_mult_spd_k*_drifting_velocity_k;
            }
        }
        else  //while plain - z side goes normal
        {
            ZAngleMode = CarZAngleMode.Plain;

            if(_nonminus_zangle != 0f || _nonminus_turn_angle != 0f) //while z angle not equals zero
            {
                if(_before_x_plain_h_value == 0f)
                {
                    _before_x_plain_h_value = _nonminus_zangle * _z_sign;
                }

                if(!_while_inertia)
                {
                    _nonminus_zangle -= Z_PLAIN_H_REACH_SPEED*_calculated_z_veer_h_max_angle*_simple_drift_spd_k*Time.deltaTime;
                }
                else
                {
                    if(_z_sign == 0f)
                    {
                        _z_sign = Mathf.Sign(_before_x_plain_h_value);
                    }
                    _nonminus_zangle += Z_PLAIN_H_REACH_SPEED*_calculated_z_veer_h_max_angle*Time.deltaTime;
                    if(_nonminus_zangle > Mathf.Abs(_before_x_plain_h_value))
                    {
                        _while_inertia = false;
                        _after_inertia = true;
                    }
                }

                if(_nonminus_zangle < 0f)
                {
                    _nonminus_zangle = 0f;

                    if(!_after_inertia)
                    {
                        _before_x_plain_h_value = -1f * _before_x_plain_h_value * 0.3f;
                    }
                }

                _nonminus_turn_angle -= Z_PLAIN_S_REACH_SPEED*_calculated_z_veer_s_max_angle*_simple_drift_spd_k*Time.deltaTime;
                if(_nonminus_turn_angle < 0f)
                {
                    _nonminus_turn_angle = 0f;
                }
                _result_z_angle = _nonminus_zangle * _z_sign;
                _result_y_angle = _nonminus_turn_angle * _y_sign;

                //tires rotation
                float _mult_spd_k = Mathf.Abs(_result_y_angle)/_calculated_z_veer_s_max_angle*_y_sign;
                _tire_steer_angle = MAX_STEER_MS_SPEED*(Mathf.Sign(_mult_spd_k)*Mathf.Abs(_mult_spd_k*_mult_spd_k))*_drifting_velocity_k;
            }
        }

        CurrentTireSteerAngle = _result_z_angle + _result_y_angle;

        return new float[]{_result_z_angle, _result_y_angle, _tire_steer_angle};
    }

    public float GetZPos()
    {
        return CarTF.position.z;
    }

    public void Move(float _input_accel, float _input_steer)
    {
        Vector3 _pos = CarTF.position;

        if(_pos.x < -RoadController.SteerXLimit && _input_steer < 0f || _pos.x > RoadController.SteerXLimit && _input_steer > 0f)
        {
            _input_steer = 0f;
        }

        if(_input_accel == 1f)
        {
            if(AccelCurveX != -1f)
            {
                AccelCurveX += Time.deltaTime;
                CurrentSpeed = AccelCurve.Evaluate(AccelCurveX/ACCEL_TIME)*MAX_SPEED;
            }
            else
            {
                float _find_accuracy_x = 0f;
                for(int i = 0; i < FIND_SPEED_ACCURACY; i++)
                {
                    float _start_value = i == 0 ? 0f : AccelCurvePeriods[i-1];
                    float _end_value = AccelCurvePeriods[i];
                    if(CurrentSpeed >= _start_value && CurrentSpeed <= _end_value)
                    {
                        _find_accuracy_x = FIND_SPEED_ACCURACY_STEP*i + (CurrentSpeed - _start_value)/(_end_value - _start_value)*FIND_SPEED_ACCURACY_STEP;
                        break;
                    }
                }
                if(_find_accuracy_x == 0f)
                {
                    _find_accuracy_x = 0.99f;
                }
                AccelCurveX = _find_accuracy_x*ACCEL_TIME;
            }
        }
        else
        {
            AccelCurveX = -1f;

            if(_input_accel == -1f)
            {
                float _brake_force;
                if(AI)
                {
                    _brake_force = BRAKE_FORCE;
                }
                else
                {
                    _brake_force = BRAKE_FORCE;
                }

                CurrentSpeed = CurrentSpeed - _brake_force*Time.deltaTime;

                float _lower_limit = 25f;
                if(AI)
                {
                    _lower_limit = 15f;
                }
                
                if(CurrentSpeed < _lower_limit)
                {
                    CurrentSpeed = _lower_limit;
                }
            }
        }

        if(_input_accel < 0f && !BrakeLightsState)
        {
            VisTunControl.SetBrakeLightsVisibility(true);
            BrakeLightsState = true;
        }
        else if(_input_accel >= 0f && BrakeLightsState)
        {
            VisTunControl.SetBrakeLightsVisibility(false);
            BrakeLightsState = false;
        }


        if(!StopAfterCrashMode)
        {
            _pos.z = _pos.z + (NitroEnabled ? GetCurrentSpeedKMHWithNitroBoost() : GetCurrentSpeedKMH())/3.6f * Time.deltaTime;
        }

        float _x_car_angle = CalculateXCarAngle(_input_accel);  //FORWARD

        float[] _zangle = CalculateZAngles(_input_steer);  //SIDE

        //ROAD 
        if(_zangle[2] != 0f)   //z strafe
        {
            bool _border_horz_colliding = _pos.x < -RoadController.SteerXLimit && _zangle[2] < 0f || _pos.x > RoadController.SteerXLimit && _zangle[2] > 0f;
            if(!_border_horz_colliding)
            {
                _pos.x += Time.deltaTime*_zangle[2];
            }

            if(GetCurrentSpeedKMH() > 100f && Mathf.Abs(_zangle[1]) > Z_VEER_H_MAX_ANGLE/2f && Mathf.Abs(_input_steer) > 0.6f)
            {
                if(ForceDisabledSkiddingTimer <= 0f)
                {
                    EnableSkiddingMode(_input_steer > 0f);
                }
            }
            else
            {
                if(SkiddingMode > 0)
                {
                    DisableSkiddingMode();
                }
            }
        }
        else
        {
            DisableSkiddingMode();
        }

        CarTF.eulerAngles = new Vector3(0f, _zangle[1], 0f);
        CarBodyTF.localEulerAngles = new Vector3(_x_car_angle, 0f, _zangle[0]);
        CarTF.position = _pos;

        //tires rolling
        float _tires_r = 16f;  //in inches
        CurrentTiresAngle += GetCurrentSpeedKMH()*3.6f/(_tires_r*2.54f*Mathf.PI)*360f*Time.deltaTime;
        for(int i = 0; i < TiresTF.Length; i++)
        {
            Vector3 _rotation = new Vector3(CurrentTiresAngle, i < 2 ? _zangle[1] : 0f, 0f);
            TiresTF[i].localEulerAngles = _rotation;
        }

        //overtaking marker
        if(OvertakeMarkerTimer > 0f)
        {
            OvertakeMarkerTimer -= Time.deltaTime;
            if(OvertakeMarkerTimer <= 0f)
            {
                OvertakeMarkerTimer = 0f;
                OvertakeMarkerGO.SetActive(false);
            }
        }
    }

    public void EnableNitro()
    {
        if(SoundControl != null)
        {
            SoundControl.EnableNitro();
        }

        NitroEnabled = true;
        VisTunControl.SwitchNitroParticles(true);
    }

    public void DisableNitro()
    {
        if(SoundControl != null)
        {
            SoundControl.DisableNitro();
        }

        NitroEnabled = false;
        VisTunControl.SwitchNitroParticles(false);
    }

    public void StopAfterCrash()
    {
        StopAfterCrashMode = true;
    }

    public void SetSpeed(float _speed)
    {
        AccelCurveX = -1f;
        CurrentSpeed = _speed;
    }

    public void EnableRecoveringAfterCrashMode()
    {
        if(AI)
        {
            AI_LineChanging = false;
        }

        RecoveringAfterCrashState = true;
        RecoveringAfterCrashTotalTimer = RECOVERING_AFTER_CRASH_TIME;
        RecoveringAfterCrashFlickerTimer = 0f;
        if(!AI)
        {
            CarGO.GetComponent<CarCollisionController>().SetRecoveringMode(true);
        }

        DisableSkiddingMode(RECOVERING_AFTER_CRASH_TIME, true);
    }

    void UpdateRecoveringAfterCrashMode()
    {
        if(RecoveringAfterCrashState)
        {
            RecoveringAfterCrashTotalTimer -= Time.deltaTime;
            RecoveringAfterCrashFlickerTimer -= Time.deltaTime;
            if(RecoveringAfterCrashTotalTimer < 0f)
            {
                if(!AI)
                {
                    CarGO.GetComponent<CarCollisionController>().SetRecoveringMode(false);
                }
                RecoveringAfterCrashState = false;

                VisTunControl.SwitchAllChildrenVisibility(true);
            }
            else if(RecoveringAfterCrashFlickerTimer < 0f)
            {
                RecoveringAfterCrashFlickerTimer = RECOVERING_AFTER_CRASH_FLICKER_TIME;
                VisTunControl.SwitchAllChildrenVisibility(false);
            }
        }
    }

    public void Disable()
    {
        Disabled = true;
    }

    public void CustomUpdate()
    {
        if(Disabled)
        {
            return;
        }

        if(ForceDisabledSkiddingTimer > 0f)
        {
            ForceDisabledSkiddingTimer -= Time.deltaTime;
        }

        if(!AI)
        {
            Move(InputC.GetBrake(), InputC.GetSteer());
            if(CheckRealSpeedTimer > 0f)
            {
                CheckRealSpeedTimer -= Time.deltaTime;
                if(CheckRealSpeedTimer <= 0f)
                {
                    CheckRealSpeedPos = CarTF.position.z;
                    CheckRealSpeedTimer = 1f;
                }
            }
        }
        else  //AI
        {
            float _brake_value = 1f;
            float _steer_value = 0f;

            if(AI_LineChanging)
            {
                _steer_value = AI_LineChangingDirection;
                if((_steer_value < 0f && CarTF.position.x < AI_LineChanginLimit) || (_steer_value > 0f && CarTF.position.x > AI_LineChanginLimit))
                {
                    AI_LineChanging = false;
                    AI_LineChanginLimit = 0.4f;
                }
            }
            else if(AI_LineChanginLimit <= 0f)
            {
                AI_GetInputTimer -= Time.deltaTime;
                if(AI_GetInputTimer < 0f)
                {
                    int[] _tc_decision = TrafficController.Instance.GetInputForAI(CarTF.position, GetCurrentSpeedKMH(), GetLineID());
                    if(_tc_decision[1] != 0)
                    {
                        AI_LineChanging = true;
                        AI_LineChangingDirection = Mathf.Sign((float)_tc_decision[1]);
                        AI_LineChanginLimit = CarTF.position.x + AI_LineChangingDirection*Mathf.Abs(RoadController.RoadLineXs[Mathf.Abs(_tc_decision[1])-1] - CarTF.position.x)*0.7f;
                    }
                    AI_SavedAccel = _tc_decision[0];

                    AI_GetInputTimer = 0.25f;
                }

                _brake_value = AI_SavedAccel;
                _steer_value = 0f;
            }
            else
            {
                AI_LineChanginLimit -= Time.deltaTime;
                if(AI_LineChanginLimit <= 0f)
                {
                    AI_LineChanginLimit = 0f;
                }
            }

            Move(_brake_value, _steer_value);
        }

        if(NitroEnabled)
        {
            NitroAchieveBoostTimer += Time.deltaTime*4f;
            if(NitroAchieveBoostTimer > 1f)
            {
                NitroAchieveBoostTimer = 1f;
            }
        }
        else if(NitroAchieveBoostTimer > 0f)
        {
            NitroAchieveBoostTimer -= Time.deltaTime*4f;
            if(NitroAchieveBoostTimer <= 0f)
            {
                NitroAchieveBoostTimer = 0f;
            }
        }

        if(VisTunControl != null && !AI)
        {
            float[] _line_xs = RoadController.RoadLineXs;
            float _xpos = CarTF.position.x;
            int _pos_type = 0;
            if(Mathf.Abs(_xpos) < _line_xs[2]/3f)
            {
                _pos_type = 0;
            }
            else
            {
                _pos_type = _xpos < 0f ? -1 : 1;
            }

            bool _show_back_wheels = Mathf.Abs(CurrentTireSteerAngle) > 3f;
            VisTunControl.ShowHideWheels(_pos_type, _show_back_wheels);
        }

        UpdateRecoveringAfterCrashMode();

        if(SoundControl != null)
        {
            SoundControl.UpdateEngine(AccelCurveX, AccelCurveX/ACCEL_TIME, InputC.GetBrake());
        }
    }

    public int GetLineID()
    {
        float _xpos = CarTF.position.x;
        float _min_diff = -1f;
        float[] _line_xs = RoadController.RoadLineXs;
        int _line_id = -1;
        for(int i = 0; i < _line_xs.Length; i++)
        {
            float _dist = Mathf.Abs(_xpos - _line_xs[i]);
            if(_min_diff == -1f || _dist < _min_diff)
            {
                _line_id = i;
                _min_diff = _dist;
            }
        }

        return _line_id;
    }

    public float GetMaxSpeedKMH()
    {
        return MAX_SPEED;
    }

    public float GetCurrentSpeedKMHWithNitroBoost()
    {
        float _nitro_boost = Mathf.Max(MAX_SPEED*0.15f, CurrentSpeed*0.3f);
        return CurrentSpeed + _nitro_boost*NitroAchieveBoostTimer;
    }

    public float GetCurrentSpeedMSWithNitroBoost()
    {
        return GetCurrentSpeedKMHWithNitroBoost()/3.6f;
    }

    public float GetCurrentSpeedKMH()
    {
        return CurrentSpeed;
    }

    public float GetCurrentSpeedMS()
    {
        return CurrentSpeed/3.6f;
    }
}
