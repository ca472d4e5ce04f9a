/*
 * Builds and restyles a car's visual model at runtime from its named child hierarchy. Init locates
 * the body kits, wheels, lens flares and standard wheel positions, and strips objects that the
 * current scene does not need. InitializeVisTun then applies a CarVisTunData record in a fixed
 * order: neon, body kit, wheels, body color, spoiler, then suspension height. Switching a kit
 * re-runs the shadow, rear-light and (in races) exhaust setup, because each of them looks up
 * kit-specific objects through CurrentKit. Update animates neon flicker and keeps a detached
 * shadow plane under the car, and most lookups go by object name through RecursiveFindTransform.
 */
using UnityEngine;
using System.Collections.Generic;
using KGFUtils;

/// <summary>
/// Most public methods read fields that Init fills, so Init must run on this component before them.
/// </summary>
public class InitializeVisualTuning : MonoBehaviour {

    public GameObject CarGO;
    /// <summary>
    /// Cached car transform, set in Init and used by the neon lookup, the shadow placement and
    /// Update.
    /// </summary>
    Transform TF;
    public string CarName;
    /// <summary>
    /// The wheel objects.
    /// </summary>
    public GameObject[] WheelsGO = new GameObject[4];
    /// <summary>
    /// Disk instances per wheel, in the same FL, FR, RL, RR order as WheelsGO; ChangeDisk replaces
    /// them on every call.
    /// </summary>
    public GameObject[] DisksGO = new GameObject[4];
    /// <summary>
    /// Filled only outside races; in races the brake children are destroyed instead of stored.
    /// </summary>
    public GameObject[] BrakesGO = new GameObject[4];
    /// <summary>
    /// The wheels string.
    /// </summary>
    string[] WheelsString = new string[] { "FL", "FR", "RL", "RR" };
    public GameObject FrontElementsGO, DriverGO, ShadowProjectorGO;
    public float Length, Width;
    /// <summary>
    /// Three tire meshes indexed by tire type 0 to 2, loaded once in InitializeWheels; the per-type
    /// tables below use the same index.
    /// </summary>
    Mesh[] TiresModels;
    int CurrentTireType, CurrentDiskID;
    /// <summary>
    /// Target disk X and Y extents per tire type; ChangeDisk scales each disk so that its mesh
    /// bounds match these.
    /// </summary>
    Vector2[] DiskPhysicsGauge;
    /// <summary>
    /// Fallback disk depth per tire type, used when a disk has no DiskData1, and the uniform brake
    /// scale per tire type.
    /// </summary>
    float[] ProfilesDepth, BrakesScale;
    /// <summary>
    /// Default brake X offset, used when the disk prefab has no DiskData1.
    /// </summary>
    float BrakeDist;
    /// <summary>
    /// Disk transforms currently attached to each wheel; each one is destroyed before a new disk is
    /// spawned.
    /// </summary>
    Transform[] CurrentDiskTransform;
    /// <summary>
    /// Standard kit body mesh object, returned by GetCurrentBody when CurrentKit is 0.
    /// </summary>
    GameObject BodyGO;
    public Transform[] BodyKitsGO, //body parents
    BodysGO; //actual body meshes
    public Transform BodyContainer;
    /// <summary>
    /// KitCount counts the standard kit plus each kit0N found; CurrentKit 0 is the standard kit and
    /// N selects kit0N.
    /// </summary>
    int KitCount, CurrentKit = 0;
    Transform SWheelsTransform;
    /// <summary>
    /// Local positions of the standard wheel kit's first four children, captured in Init and
    /// restored when the standard kit is shown.
    /// </summary>
    Vector3[] WheelsPosition;
    /// <summary>
    /// Last suspension offset applied to BodyContainer; it is subtracted before a new one is added,
    /// so offsets do not accumulate.
    /// </summary>
    float SuspOldDist = 0f;
    int ExhaustsCount;
    public Transform ExhaustsParent;
    public Vector3[] ExhaustsPositions;
    /// <summary>
    /// Front flares are destroyed and set to null in race mode; rear flares are kept there only
    /// with High graphics for a non-AI or promo car, and are otherwise nulled.
    /// </summary>
    LensFlare[] FrontFlares, RearFlares;
    GameObject[] NitroParticles;
    public Transform NeonParent;
    public MeshRenderer NeonRearPlaneRender;
    public MeshRenderer[] NeonRenders;
    public Color NeonColor;
    public bool NeonCurFlickerDir = false;
    /// <summary>
    /// A period of -1 means flicker is off; otherwise Update ramps the alpha over that many seconds
    /// in the direction NeonCurFlickerDir gives.
    /// </summary>
    public float NeonFlickerPeriod = 0, NeonCurFlickerTime = 0;
    GameObject SpoilerModel;
    /// <summary>
    /// Local scale of the spawned spoiler prefab, the base that ChangeSpoilerScales multiplies.
    /// </summary>
    Vector3 SpoilerDefaultScale;
    Transform SpoilerPosition, SpoilerPositionKit2;
    /// <summary>
    /// Set by ChangeWheels; until then ShowHideWheels does nothing.
    /// </summary>
    bool WheelsIsInitialized = false;
    /// <summary>
    /// WKits[i] records whether wheels_kit0(i+1) exists, which decides in ReturnWheelsKit whether
    /// kit i+1 has its own wheel positions.
    /// </summary>
    bool[] WKits = new bool[4];
    Transform CurrentShadow = null;
    /// <summary>
    /// Car and shadow world positions at the moment the shadow plane was created; Update moves the
    /// shadow by the car's displacement from the first.
    /// </summary>
    Vector3 CalcShadowInitCarPos, CalcShadowInitShadowPos;
    /// <summary>
    /// Renderer and material slot holding the rear-light emission material chosen by
    /// InitializeRearLights.
    /// </summary>
    int RearLightsIndex = 0;
    MeshRenderer RearLightsRender = null;
    /// <summary>
    /// RaceMode is true for any scene index above 0; the two visibility flags cache what
    /// ShowHideWheels last applied.
    /// </summary>
    bool RaceMode, LeftWheelsVisibilityState = true, RightWheelsVisibilityState = true, AI;

    /// <summary>
    /// Order matters here: RaceMode is set before GeneralInitialize reads it, and the standard
    /// wheel kit and its positions are captured before any kit switch moves them.
    /// </summary>
    public void Init(string _car_name, bool _ai = false) {
        AI = _ai;
        CarGO = gameObject;
        TF = transform;
        CarName = _car_name;
        RaceMode = Application.loadedLevel > 0;

        SWheelsTransform = RecursiveFindTransform("wheels_kit_standart");
        WheelsPosition = new Vector3[4];

        GeneralInitialize(_ai);

        //Транспорм стандартного кузова в текущем наборе
        Transform _body_tr = RecursiveFindTransform("kit_standart").Find("body");
        if (_body_tr == null) { //автомобили версии "Лимит" вместо body имеют вложенный объект standart_objects
            _body_tr = RecursiveFindTransform("kit_standart").Find("standart_objects");
        }
        //Длина и ширина машин вычисляются по мешу кузова
        Vector3 _body_size = _body_tr.gameObject.GetComponent<MeshRenderer>().bounds.size;
        Length = _body_size.x;
        InitializeBodyKits();
        //Инициализация колес
        InitializeWheels(Application.loadedLevel > 0);

        // Each pass covers kit N = i + 1 and wheel slot i together: it records whether
        // wheels_kit0N exists and saves the standard position of child i, which must be in FL, FR,
        // RL, RR order to match the names used by ChangeWheelsPosition.
        for(int _i = 0; _i < 4; _i++) {
            Transform _kit_wheels = RecursiveFindTransform("wheels_kit0" + (_i + 1));
            WKits[_i] = _kit_wheels != null;
            WheelsPosition[_i] = SWheelsTransform.GetChild(_i).localPosition;
        }
        Transform _car_body = CarGO.transform.Find("Body");
        Transform[] _unneeded_objs;
        // Race scenes also drop the suspension, wheel-collider and front-element objects; outside
        // races only the audio and the driver go. DriverGO and FrontElementsGO still point at them
        // afterwards, and Destroy takes effect at the end of the frame.
        if(Application.loadedLevel > 0) {
            _unneeded_objs = new Transform[] { CarGO.transform.Find("Suspensions"), CarGO.transform.Find("Audio"), CarGO.transform.Find("WheelColliders"), _car_body.Find("driver"), _car_body.Find("FrontElements") }; //список урных объектов
        }
        else {
            _unneeded_objs = new Transform[] { CarGO.transform.Find("Audio"), _car_body.Find("driver") }; //список урных объектов
        }
        // Entries that Find did not locate are null and are skipped.
        for(int _i = 0; _i < _unneeded_objs.Length; _i++) {
            if(_unneeded_objs[_i] != null)
                Destroy(_unneeded_objs[_i].gameObject);
        }
    }
    /// <summary>
    /// Рекурсивно ищет объект в иерархии корпуса начиная от корневого объекта
    /// </summary>
    /// <returns></returns>
    public Transform RecursiveFindTransform(string name) {
        return RecursiveFindTransform(name, CarGO.transform);
    }
    /// <summary>
    /// Рекурсивно ищет объект в иерархии корпуса начиная от переданного в качестве параметра родителя
    /// </summary>
    public Transform RecursiveFindTransform(string name, Transform ParentTransform) {
        // The search is depth-first pre-order: each child is compared before its subtree, so the
        // first match in child order wins. A miss inside a subtree is signalled by returning that
        // subtree's root, which the caller compares with _child. Only when the search root is the
        // car itself does a miss yield null; called with another parent, a miss returns that
        // parent.
        int _child_count = ParentTransform.GetChildCount();
        for(int _i = 0; _i < _child_count; _i++) {
            Transform _child = ParentTransform.GetChild(_i);
            if(_child.name == name) {
                return _child;
            }
            if(_child.GetChildCount() != 0) {
                Transform _recursive_finded = RecursiveFindTransform(name, _child);
                if(_recursive_finded != _child) {
                    return _recursive_finded;
                }
            }
        }
        // Sentinel return for a miss below the car root.
        if(ParentTransform != CarGO.transform) {
            return ParentTransform;
        }
        return null;
    }

    /// <summary>
    /// Collects the driver, the front elements and the lens flares; Body/LensLights and its four
    /// named lights must exist. In race mode it trims the flares according to RaceMode, so Init
    /// sets that flag first.
    /// </summary>
    public void GeneralInitialize(bool _ai) {
        DriverGO = RecursiveFindTransform("driver").gameObject;
        // FrontElements is optional: the field stays null when it is absent, and the visibility
        // setters check for that.
        if(RecursiveFindTransform("FrontElements") != null){
            FrontElementsGO = RecursiveFindTransform("FrontElements").gameObject;
        }

        Transform _lights_pnt = transform.Find("Body").Find("LensLights");
        FrontFlares = new LensFlare[] { _lights_pnt.Find("LeftFrontLight").gameObject.GetComponent<LensFlare>(), _lights_pnt.Find("RightFrontLight").gameObject.GetComponent<LensFlare>() };
        RearFlares = new LensFlare[] { _lights_pnt.Find("LeftRearLight").gameObject.GetComponent<LensFlare>(), _lights_pnt.Find("RightRearLight").gameObject.GetComponent<LensFlare>() };

        if(RaceMode) {
            //в режиме гонки дестроим 2 фары спереди т.к. под спойлером находится direct light на шаттле и игроку фары не видно, на геймплей не влияет
            for(int _i = 0; _i < 2; _i++) {
                Destroy(FrontFlares[_i]);
            }
            FrontFlares = null;
            //задние фары остаются только тем, кому игрок видит с любого угла и их дестроим тем,
            //у кого они невидны или хай графика выключена и оставляем минимальную контрольную яркость
            for(int _i = 0; _i < 2; _i++) {
                // The condition reads as graphics below High, or an AI car outside promo mode. The
                // result is the same on both passes, so either both rear flares are destroyed or
                // both are kept at zero brightness until SetBrakeLightsVisibility raises them.
                if(SettingsController.Data.GraphicsLevel != GraphicsLevelE.High || _ai && !MakePromoMode.Active) {
                    Destroy(RearFlares[_i]);
                    if(_i == 1) RearFlares = null;
                }
                else {
                    RearFlares[_i].brightness = 0f;
                }
            }
        }
    }

    public void DestroyDriver() {
        DriverGO.SetActiveRecursively(false);
    }

    /// <summary>
    /// Spawns the ShadowProjector prefab under the car one unit up, rotated 90° about X.
    /// SetFarHideObjectsVisState toggles this object, so this must run before it.
    /// </summary>
    public void InitializeShadow() {
		ShadowProjectorGO = Instantiate((GameObject)Resources.Load("FX/ShadowProjector", typeof(GameObject)));
        Transform _sp_tr = ShadowProjectorGO.transform;
		_sp_tr.parent = transform;
        _sp_tr.localPosition = new Vector3(0, 1, 0);
        _sp_tr.localEulerAngles = new Vector3(90, 0, 0);
    }

    /// <summary>
    /// Adds a LightProjector prefab 7 units ahead and a CarSHLight prefab 3.5 units ahead, both
    /// parented to the car so that they follow it.
    /// </summary>
    public void InitializeFrontLights() {
        GameObject _light_pr = Instantiate((GameObject)Resources.Load("FX/LightProjector", typeof(GameObject)));
        Transform _lp_tr = _light_pr.transform;
        _lp_tr.parent = transform;
        _lp_tr.localPosition = new Vector3(0, 1, 7);
        _lp_tr.localEulerAngles = new Vector3(90, 0, 180);

        GameObject _sh_lit_go = (GameObject)Instantiate(Resources.Load("CarSHLight", typeof(GameObject)));
        Transform _lit_tr = _sh_lit_go.transform;
        _lit_tr.parent = transform;
        _lit_tr.localPosition = new Vector3(0, 0.5f, 3.5f);
    }
    //делает невидимыми несоответствущие типу наклона авто колеса
    public void ShowHideWheels(int _pos_type, bool _is_heeling) {
        // Disks are parented to the tires by ChangeDisk, so toggling a tire also toggles its disk.
        if(!WheelsIsInitialized)
            return;

        if(MakePromoMode.Active)
            _is_heeling = true;

        // A _pos_type of 1 shows only the left wheels (0 and 2), -1 only the right (1 and 3), and
        // any other value hides both, unless the car is heeling, which shows all four. Example: 1
        // while not heeling hides wheels 1 and 3.
        bool _left = _pos_type == 1, _right = _pos_type == -1;
        int[] _left_wheels = new int[] {0, 2 }, _right_wheels = new int[] { 1, 3 };
        if(_is_heeling) {
            _left = _right = true;
        }
        // Only a change from the cached state triggers SetActiveRecursively, so repeated calls
        // with the same pose do no work.
        if(_left != LeftWheelsVisibilityState) {
            for(int _i = 0; _i < 2; _i++)
                WheelsGO[_left_wheels[_i]].SetActiveRecursively(_left);

            LeftWheelsVisibilityState = _left;
        }
        if(_right != RightWheelsVisibilityState) {
            for(int _i = 0; _i < 2; _i++)
                WheelsGO[_right_wheels[_i]].SetActiveRecursively(_right);

            RightWheelsVisibilityState = _right;
        }
    }
    
    /// <summary>
    /// Chooses which exhaust group stays. The default exhausts group is kept unless exhausts_kit0N
    /// exists for the current kit N, in which case the default is destroyed; every other kit's
    /// group is destroyed. The kit numbers checked run from 1 to KitCount, e.g. KitCount 3 checks
    /// kit01 to kit03.
    /// </summary>
    public void InitializeExhausts() {
        ExhaustsParent = RecursiveFindTransform("exhausts");
        for(int _i = 0; _i < KitCount; _i++) {
            Transform _kit_pipes = RecursiveFindTransform("exhausts_kit0" + (_i + 1));
            if(_kit_pipes != null) {
                if(_i + 1 == CurrentKit) {
                    Destroy(ExhaustsParent.gameObject);
                    ExhaustsParent = _kit_pipes;
                }
                else {
                    Destroy(_kit_pipes.gameObject);
                }
            }
        }
        // The child count is read before the nitro effects are added under the same parent. The
        // new objects go after the existing children, so the GetChild indices below still reach
        // the exhaust pipes.
        ExhaustsCount = ExhaustsParent.childCount;
        Debug.Log("ExhaustsCount " + ExhaustsCount);
        ExhaustsPositions = new Vector3[ExhaustsCount];
        for(int _i = 0; _i < ExhaustsPositions.Length; _i++) {
            Transform _exhaust = ExhaustsParent.GetChild(_i);
            ExhaustsPositions[_i] = _exhaust.localPosition;
        }
        // One ExhaustNitro instance per pipe copies that pipe's local position and rotation;
        // emission stays off until SwitchNitroParticles(true).
        NitroParticles = new GameObject[ExhaustsCount];
        GameObject _std_pp = (GameObject)Resources.Load("FX/ExhaustNitro", typeof(GameObject));
        for(int _i = 0; _i < ExhaustsPositions.Length; _i++) {
            Transform _exhaust = ExhaustsParent.GetChild(_i);
            ExhaustsPositions[_i] = _exhaust.localPosition;
            GameObject _tec_exh_part = Instantiate(_std_pp);
            _tec_exh_part.transform.parent = ExhaustsParent;
            _tec_exh_part.transform.localPosition = ExhaustsPositions[_i];
            _tec_exh_part.transform.localRotation = _exhaust.localRotation;
            NitroParticles[_i] = _tec_exh_part;
        }
        SwitchNitroParticles(false);
    }
    /// <summary>
    /// активация частиц заднего выхлопа (нитро)
    /// </summary>
	public void SwitchNitroParticles(bool _enabled) {
        // Needs InitializeExhausts to have filled NitroParticles; each effect is toggled through
        // its legacy ParticleEmitter.
        for(int _i = 0; _i < NitroParticles.Length; _i++) {
            NitroParticles[_i].GetComponent<ParticleEmitter>().emit = _enabled;
        }
    }

    /// <summary>
    /// Recolors the current body and, when a spoiler is chosen, hands the body's material to the
    /// spoiler so that the two match.
    /// </summary>
    public void UpdateOnlyBodyColor(CarVisTunData _vis_tun_data) {
        SetBodyColor(_vis_tun_data.BodyColor);
        if(_vis_tun_data.SpoilerID != -1)
            ChangeSpoilerMaterial(GetCurrentBody().GetComponent<MeshRenderer>().material);
    }

    public void UpdateOnlyNeon(CarVisTunData _vis_tun_data) {
        InstallNeon(_vis_tun_data.NeonType, _vis_tun_data.NeonColor);
    }

    /// <summary>
    /// Applies a full tuning record. The kit must come before the color and the spoiler, because
    /// both act on the current body, and ChangeSpoilerScales must follow ChangeSpoiler, which
    /// captures the default scale.
    /// </summary>
    public void InitializeVisTun(CarVisTunData _vis_tun_data) {
        InstallNeon(_vis_tun_data.NeonType, _vis_tun_data.NeonColor);

        // A BodyKitID of -5 picks a random kit. The integer overload excludes its upper bound, so
        // with KitCount 3 it yields -1, 0 or 1, which ShowBodyKit maps to kits 0, 1 or 2.
        if(_vis_tun_data.BodyKitID == -5)
            _vis_tun_data.BodyKitID = Random.RandomRange(-1, GetBodyKitsCount() - 1);
        ShowBodyKit(_vis_tun_data.BodyKitID);
        
        ChangeWheels(_vis_tun_data.WheelData);        
        SetBodyColor(_vis_tun_data.BodyColor);

        ChangeSpoiler(_vis_tun_data.SpoilerID);
        if(_vis_tun_data.SpoilerID != -1) {
            ChangeSpoilerMaterial(GetCurrentBody().GetComponent<MeshRenderer>().material);
            // Length and height arrive as fractions and become floored whole percentages, e.g. 1.2
            // becomes 120.
            ChangeSpoilerScales(Mathf.FloorToInt(_vis_tun_data.SpoilerLength * 100), Mathf.FloorToInt(_vis_tun_data.SpoilerHeight * 100));
        }

        InstallUserSuspensions(_vis_tun_data.SuspDistance, _vis_tun_data.SuspLimits);
    }

    /// <summary>
    /// Puts the current body, its sibling base and the window object on layer 21 together with all
    /// their children; missing parts are skipped.
    /// </summary>
    public void SetRaceProjectorLayer() {
        Transform _curr_body = GetCurrentBody().transform;
        Transform[] _objs = new Transform[] { _curr_body, _curr_body.parent.Find("base"), RecursiveFindTransform("window") };
        for(int _i = 0; _i < _objs.Length; _i++) {
            if(_objs[_i] != null)
                KGFUtility.SetLayerRecursively(_objs[_i].gameObject, 21);
        }
    }

    /// <summary>
    /// UpdatePlayerCarShadow unparents the shadow plane from the car, so the plane is not removed
    /// with the car unless it is destroyed here.
    /// </summary>
    public void DestroyLinkedObjs() {
        if(CurrentShadow != null)
            Destroy(CurrentShadow.gameObject);
    }

    #region RearLights

    /// <summary>
    /// Finds the renderer that carries the rear-light material and prepares it for emission. The
    /// default object is rear_lights; when it is missing, and for Horizonda in every case, a
    /// per-car object name is used, some chosen by CurrentKit together with the material slot. Cars
    /// not listed keep null and only log an error.
    /// </summary>
    public void InitializeRearLights() {
        Transform _lights_parent = RecursiveFindTransform("rear_lights");
        int _material_n = 0;
        if (_lights_parent == null || CarName == "Horizonda") {
            switch (CarName) {
                case "Kopeyka":
                    switch(CurrentKit) {
                        case 0:
                            _lights_parent = RecursiveFindTransform("objects");
                            _material_n = 4;
                            break;
                        case 1:
                            _lights_parent = RecursiveFindTransform("kit01_objects");
                            _material_n = 3;
                            break;
                        case 2:
                            _lights_parent = RecursiveFindTransform("kit02_objects");
                            _material_n = 5;
                            break;
                        case 3:
                            _lights_parent = RecursiveFindTransform("kit03_objects");
                            _material_n = 3;
                            break;
                    }
                    break;
                case "Semerka":
                    _lights_parent = RecursiveFindTransform("stop signal");
                    break;
                case "Destroyer":
                    _lights_parent = RecursiveFindTransform("stop signal");
                    break;
                case "Desyatka":
                    switch (CurrentKit) {
                        case 0:
                            _lights_parent = RecursiveFindTransform("standart_objects");
                            break;
                        case 1:
                            _lights_parent = RecursiveFindTransform("kit01_objects");
                            break;
                        case 2:
                            _lights_parent = RecursiveFindTransform("kit02_objects");
                            break;
                        case 3:
                            _lights_parent = RecursiveFindTransform("kit03_objects");
                            break;
                        case 4:
                            _lights_parent = RecursiveFindTransform("kit04_objects");
                            break;
                    }
                    break;
                case "Brichka":
                    _lights_parent = RecursiveFindTransform("static_objects");
                    break;
                case "Chevelle":
                    _lights_parent = RecursiveFindTransform("radiator001");
                    break;
                case "Banshee":
                    _lights_parent = RecursiveFindTransform("stop signal");
                    break;
                case "Supreme":
                    _lights_parent = RecursiveFindTransform("rear_lights_lens");
                    break;
                case "Legend":
                    _lights_parent = RecursiveFindTransform("static_objects");
                    break;
                case "Raptor":
                    _lights_parent = RecursiveFindTransform("lights");
                    break;
                case "Daytona":
                    switch (CurrentKit) {
                        case 0:
                            _lights_parent = RecursiveFindTransform("standart_object");
                            _material_n = 1;
                            break;
                        case 1:
                            _lights_parent = RecursiveFindTransform("kit01_objects");
                            break;
                        case 2:
                            _lights_parent = RecursiveFindTransform("kit02_objects");
                            break;
                        case 3:
                            _lights_parent = RecursiveFindTransform("kit03_objects");
                            break;
                    }
                    break;
                case "Horizonda":
                    _lights_parent = RecursiveFindTransform("standart_objects");
                    break;
            }
        }
        if (_lights_parent != null) {
            string _res_path = "PlayerCarShadowAndLights/";
            MeshRenderer _rear_lights_render = _lights_parent.gameObject.GetComponent<MeshRenderer>();
            // _material_n picks the slot within the renderer's materials and stays 0 except in the
            // cases set above.
            Material _rear_mat = _rear_lights_render.materials[_material_n];
            //картинки теневых стоп-сигналов для различных документов находятся в Resources/PlayerCarShadowAndLights/%TEST%/
            string _tx_name = "emmision";
            // Desyatka kits 1 and up use their own texture, e.g. kit 2 loads "emmision kit 2".
            if (CarName == "Desyatka" && CurrentKit > 0)
                _tx_name = "emmision kit " + CurrentKit.ToString();

            System.Func<string, Texture> _load_tx = new System.Func<string, Texture>((string _name) => {
                return (Texture)Resources.Load(_res_path + CarName + "/" + _name, typeof(Texture));
            });
            Texture _main_tx = _load_tx(_tx_name);
            
            // The shader is switched to Standard even when no texture is found. The emission
            // starts black, so the lights look off until SetRearLightsEmissionState raises it.
            _rear_mat.shader = Shader.Find("Standard");
            if (_main_tx != null) {
                _rear_mat.EnableKeyword("_EMISSION");
                _rear_mat.SetTexture("_EmissionMap", _main_tx);
                _rear_mat.SetColor("_EmissionColor", Color.black);
                if(CarName != "Sabre" && CarName != "Volatile") //эти машины в террдеве вообще без освещения, т.к. они освещаются встроенным прожектором
                    _rear_mat.SetColor("_Color", Color.white);
            }
            // Stores the renderer and the slot so that later emission changes reach the same
            // material.
            RearLightsRender = _rear_lights_render;
            RearLightsIndex = _material_n;
            RearLightsRender.materials[_material_n] = _rear_mat;
        }
        else {
            Debug.LogError("CHECK REAR LIGHTS");
        }
        //если это меню, то по умолчанию включаем задние фары (неоновая геймплейная реклама)
        if(!RaceMode) {
            SetRearLightsEmissionState(true);
        }//в предварительных просмотрах и демо-видео также
        else if(MakePromoMode.Active && !MakePromoMode.Video) {
            SetBrakeLightsVisibility(true);
        }
    }

    /// <summary>
    /// на некоторых моделях доступны разные типы стоп-сигналов, они должны отличаться геометрией и локацией. управление данным методом
    /// </summary>
    public void SetRearLightsEmissionState(bool _vis) {
        // Does nothing before InitializeRearLights has found a renderer. On means a gray of 0.4,
        // or 0.8 for the listed cars; off means black.
        if(RearLightsRender != null) {
            float _light_force = 0.4f;
            if(!_vis) {
                _light_force = 0;
            }
            else {
                List<string> _spec_emit_cars = new List<string>() { "Vesta", "Banshee", "Supreme", "Ninja", "Torino", "Horizonda", "Sabre", "Volatile" };
                if(_spec_emit_cars.Contains(CarName))
                    _light_force = 0.8f;
            }
            Material _mat = RearLightsRender.materials[RearLightsIndex];
            _mat.SetColor("_EmissionColor", new Color(_light_force, _light_force, _light_force));
            RearLightsRender.materials[RearLightsIndex] = _mat;
        }
    }

    /// <summary>
    /// In promo non-video mode the lights are forced on. Rear flares exist only if
    /// GeneralInitialize kept them; their brightness goes to 0.15 or 0, and the emission then
    /// follows.
    /// </summary>
    public void SetBrakeLightsVisibility(bool _vis) {
        if(MakePromoMode.Active && !MakePromoMode.Video)
            _vis = true;
        if(RearFlares != null) {
            for(int _i = 0; _i < 2; _i++) {
                RearFlares[_i].brightness = _vis ? 0.15f : 0;
            }
        }
        SetRearLightsEmissionState(_vis);
    }
    #endregion

    /// <summary>
    /// обновление тени под автомобилем пользователя
    /// </summary>
    public void UpdatePlayerCarShadow() {
        // Creates the shadow plane on the first call and retextures it on every call, since
        // ShowBodyKit runs this after each kit change.
        string _res_path = "PlayerCarShadowAndLights/";

        Transform _shadow_tr = CurrentShadow;
        if(CurrentShadow == null) {
            CurrentShadow = _shadow_tr = Instantiate((GameObject)Resources.Load(_res_path + "PlayerCarShadowPlane", typeof(GameObject))).transform;
            _shadow_tr.gameObject.name = "PlayerCarShadowPlane";
            _shadow_tr.parent = TF;
            // The default scale is 0.92 times the root's X scale. The per-car cases that assign a
            // new vector drop that multiplication, and the mirrored cases flip the sign of Z.
            Vector3 _shadow_scale = new Vector3(0.92f, 1f, 0.92f);
            _shadow_scale *= transform.root.lossyScale.x;
            Vector3 _car_pos_offset = Vector3.zero;
            switch (CarName) {
                case "Desyatka":
                case "Chevelle":
                case "Daytona":
                    _shadow_scale.z = -_shadow_scale.z;
                    break;
                case "Banshee":
                    _shadow_scale = new Vector3(0.98f, 1f, 0.98f);
                    _car_pos_offset = new Vector3(0.05f, 0f, -0.04f);
                    break;
                case "Sentinel":
                    _shadow_scale = new Vector3(0.99f, 1f, 0.99f);
                    _car_pos_offset = new Vector3(0f, 0f, -0.35f);
                    break;
                case "Mustang":
                    _shadow_scale = new Vector3(1.035f, 1f, 1.035f);
                    _car_pos_offset = new Vector3(0f, 0f, 0.25f);
                    break;
                case "Thunder":
                    _car_pos_offset = new Vector3(0f, 0f, 0.15f);
                    break;
                case "Horizonda":
                    _car_pos_offset = new Vector3(0f, 0f, 0.05f);
                    break;
                case "Alpha":
                    _car_pos_offset = new Vector3(0f, 0f, 0.07f);
                    break;
            }
            // Race scenes add the offset taken from the scene's RT_RaceController, which must be
            // present.
            if (Application.loadedLevel != 0) {
                RT_RaceController _rc_script = FindObjectOfType<RT_RaceController>();
                Vector3 _shadow_offset = _rc_script.ShadowOffset;
                _car_pos_offset += _shadow_offset;
                Debug.Log("PLAYER CAR SHADOW OFFSET = " + _shadow_offset);
            }
            // The offset is applied in car-local space, then the world height is fixed per scene
            // (index 0 versus the others), then the plane is detached. After that the localScale
            // acts as world scale, and the plane no longer inherits the car's rotation.
            _shadow_tr.localEulerAngles = Vector3.zero;
            _shadow_tr.localPosition = _car_pos_offset;
            Vector3 _shadow_pos = _shadow_tr.position;
            _shadow_pos.y = Application.loadedLevel == 0 ? 8.93f : -7.41f;
            _shadow_tr.position = _shadow_pos;
            _shadow_tr.parent = null;
            _shadow_tr.localScale = _shadow_scale;
            // Both positions are stored for Update, which moves the plane by the car's travel from
            // this point.
            CalcShadowInitCarPos = TF.position;
            CalcShadowInitShadowPos = _shadow_tr.position;
        }
        // Kit N looks for "shadow kit N" and kit 0 for "shadow"; a missing kit texture falls back
        // to "shadow".
        string _normal_tx = "shadow";
        string _tx_var = "shadow kit " + CurrentKit.ToString();
        if (CurrentKit == 0) {
            _tx_var = _normal_tx;
        }
        System.Func<string, Texture> _load_shadow_tx = new System.Func<string, Texture>((string _name) => {
            return (Texture)Resources.Load(_res_path + CarName + "/" + _name, typeof(Texture));
        });
        Texture _shadow_tx = _load_shadow_tx(_tx_var);
        if (_shadow_tx == null)
            _shadow_tx = _load_shadow_tx(_normal_tx);
        _shadow_tr.gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", _shadow_tx);
    }

    void InstallUserSuspensions(float _susp_distance, SuspensionLimits _limits) {
        SetSuspensionDistance(_susp_distance, _limits);
    }
    public int GetBodyKitsCount() {
        return KitCount;
    }

    /// <summary>
    /// Maps a 0 to 1 setting onto the limits, then raises or lowers BodyContainer by the change
    /// from the last call.
    /// </summary>
    public void SetSuspensionDistance(float _dist, SuspensionLimits _limits) {
        float MinLimit = _limits.MinDistance, MaxLimit = _limits.MaxDistance;
        // An input of 0.5 gives 0; 1 gives (0.5 × 0.25) / 0.125 = 1 times MaxLimit; 0 gives 1
        // times MinLimit; 0.25 gives half of MinLimit. Below 0.5 the result scales MinLimit, above
        // it MaxLimit.
        System.Func<float, float> _clc_susp_val = new System.Func<float, float>((float _s_value) => {
            _s_value -= 0.5f;
            _s_value *= 0.25f;
            if (_s_value < 0)
                _s_value = -_s_value / 0.125f * MinLimit;
            else
                _s_value = _s_value / 0.125f * MaxLimit;
            return _s_value;
        });
        _dist = _clc_susp_val(_dist);
        // The clamp bounds the result of inputs outside 0 to 1.
        _dist = Mathf.Clamp(_dist, MinLimit, MaxLimit);
        Vector3 _new_pos = BodyContainer.localPosition;
        // Removing the previous offset before adding the new one keeps BodyContainer relative to
        // its starting height: 0.02 followed by 0.05 leaves it 0.05 above that height, not 0.07.
        _new_pos.y -= SuspOldDist;
        _new_pos.y += _dist;
        BodyContainer.localPosition = _new_pos;
        SuspOldDist = _dist;
    }

    /// <summary>
    /// Without a spoiler nothing changes. Kopeyka always takes the current body's material in place
    /// of the argument.
    /// </summary>
    void ChangeSpoilerMaterial(Material _mat) {
        if (SpoilerModel != null) {
            if(CarName == "Kopeyka") {
                GameObject _curr_body = GetCurrentBody();
                _mat = _curr_body.GetComponent<MeshRenderer>().material;
            }
            SpoilerModel.GetComponent<MeshRenderer>().material = _mat;
        }
    }

    /// <summary>
    /// The values are percentages. 100 keeps SpoilerDefaultScale, a height of 120 makes Y 1.2 times
    /// the default, and a length of 80 makes Z 0.8 times; X stays at the default.
    /// </summary>
    void ChangeSpoilerScales(int _length, int _height) {
        Vector3 _new_scale = new Vector3(SpoilerDefaultScale.x, SpoilerDefaultScale.y * (1 + (_height - 100) * 0.01f), SpoilerDefaultScale.z * (1 + (_length - 100) * 0.01f));
        if (SpoilerModel != null) {
            SpoilerModel.transform.localScale = _new_scale;
        }
    }

    /// <summary>
    /// Vesta with any kit above 0 gets no spoiler. An id of -1 removes the current spoiler; any
    /// other id destroys the old one and loads SpoilersModels/sp followed by the id.
    /// </summary>
    void ChangeSpoiler(int _sp_id) {
        if (CarName == "Vesta" && CurrentKit > 0)
            _sp_id = -1;
        if (_sp_id == -1)
        {
            if (SpoilerModel != null)
            {
                Destroy(SpoilerModel);
            }
            return;
        }
        if (SpoilerModel != null)
        {
            Destroy(SpoilerModel);
        }
        SpoilerPosition = RecursiveFindTransform("spoiler_position");
        SpoilerPositionKit2 = RecursiveFindTransform("spoiler_position_kit02");
        Debug.Log("SpoilersModels/sp" + _sp_id.ToString());
        SpoilerModel = (GameObject)Instantiate(Resources.Load("SpoilersModels/sp" + _sp_id.ToString()));
        // The kit-2 mount is used only if it exists and CurrentKit is 2 or more; otherwise
        // spoiler_position is used, so that mount must exist on every car that takes a spoiler.
        SpoilerModel.transform.parent = SpoilerPositionKit2 == null ? SpoilerPosition : CurrentKit < 2 ? SpoilerPosition : SpoilerPositionKit2;
        SpoilerModel.transform.localPosition = new Vector3(0, 0, 0);
        SpoilerModel.transform.localEulerAngles = new Vector3(0, 0, 0);
        // Captured here so that ChangeSpoilerScales scales from the prefab's own size.
        SpoilerDefaultScale = SpoilerModel.transform.localScale;
    }
    #region NEON

    /// <summary>
    /// Finds and destroys the NeonParent child; clearing the field makes InstallNeon search for it
    /// again.
    /// </summary>
    public void DestroyNeon() {
        NeonParent = TF.Find("NeonParent");
        Destroy(NeonParent.gameObject);
        NeonParent = null;
    }
    /// <summary>
    /// While NeonParent is unset, this caches the rear plane renderer and the renderers of
    /// NeonParent's first four children. None hides the neon and stops the flicker. Other types
    /// show it, set its color and pass a period of 1 for Flickering (overriding the 1.5 set by
    /// SwitchNeonFlicker) or -1 for steady.
    /// </summary>
    void InstallNeon(NeonTypeE _type, Color _color) {
        if(NeonParent == null) {
            NeonParent = TF.Find("NeonParent");
            NeonRearPlaneRender = NeonParent.Find("neon_plane_rear").gameObject.GetComponent<MeshRenderer>();
            NeonRenders = new MeshRenderer[4];
            for(int _i = 0; _i < 4; _i++) {
                NeonRenders[_i] = NeonParent.GetChild(_i).gameObject.GetComponent<MeshRenderer>();
            }
        }
        if(_type == NeonTypeE.None) {
            VisibleNeon(false);
            SetNeonFlicker(-1);
        }
		else {
            VisibleNeon(true);
            ChangeNeonType(0);
            SetNeonColor(_color);
            SetNeonFlicker(_type == NeonTypeE.Flickering ? 1f : -1);
        }
    }

    public void VisibleNeon(bool _visible) {
        if (NeonParent != null) {
            NeonParent.gameObject.SetActiveRecursively(_visible);
        }
    }

    /// <summary>
    /// The alpha is 0.8 when flicker is off; otherwise the current material alpha is kept, so a
    /// running flicker is not reset. The rear plane's material instance is assigned to all four
    /// lamps, so they share it.
    /// </summary>
    public void SetNeonColor(Color _lamp_color) {
        Material _mat = NeonRearPlaneRender.material;
        _lamp_color.a = NeonFlickerPeriod == -1 ? 0.8f : _mat.color.a;
        _mat.color = _lamp_color;
        for(int _i = 0; _i < 4; _i++) {
            if(NeonRenders[_i] != null)
                NeonRenders[_i].material = _mat;
        }
        NeonColor = _lamp_color;
    }

    /// <summary>
    /// Any value other than -1 turns flicker on with that value as the period.
    /// </summary>
    public void SetNeonFlicker(float _flicker) {
        Debug.Log("SetNeonFlicker " + _flicker);
		if(_flicker != -1) {
            SwitchNeonFlicker(true);
            NeonFlickerPeriod = _flicker;
        }
		else {
            SwitchNeonFlicker(false);
        }
    }

    /// <summary>
    /// The alpha is scaled to the range 0 to 0.8, matching the steady alpha in SetNeonColor. It is
    /// written into NeonColor, so the last color set stays.
    /// </summary>
    public void SetNeonAlpha(float _alpha) {
        Material _mat = NeonRearPlaneRender.material;
        NeonColor.a = _alpha * 0.8f;
        _mat.color = NeonColor;
        for(int _i = 0; _i < 4; _i++) {
            if(NeonRenders[_i] != null)
                NeonRenders[_i].material = _mat;
        }
    }

    /// <summary>
    /// Управляет пульсацией неона. когда флаг модел истина, значение периода не играет роли
    /// </summary>
	public void SwitchNeonFlicker(bool _enable) {
        // Both branches reset the timer and direction, so a new flicker starts at full alpha;
        // turning flicker off restores alpha 0.8.
        if(_enable) {
            NeonFlickerPeriod = 1.5f;
            NeonCurFlickerTime = 0;
            NeonCurFlickerDir = false;
        }
		else {
            NeonFlickerPeriod = -1f;
            NeonCurFlickerTime = 0;
            NeonCurFlickerDir = false;
            SetNeonAlpha(1);
        }
    }

    /// <summary>
    /// Loads NeonLamps/Lamp1 into the first lamp's material, gives that material to all four lamps,
    /// and then shows the neon.
    /// </summary>
    public void ChangeNeonType(int _id = 0) {
        Material _mat = NeonRenders[0].material;
        Texture _tx = (Texture)Resources.Load("NeonLamps/Lamp1", typeof(Texture));
        _mat.SetTexture("_MainTex", _tx);
        for(int _i = 0; _i < 4; _i++) {
            NeonRenders[_i].material = _mat;
        }
        VisibleNeon(true);
    }
    #endregion
    
    /// <summary>
    /// Kit 0 returns the standard body; kit N returns BodysGO[N-1], the kit0N_body child.
    /// </summary>
    public GameObject GetCurrentBody() {
        if(CurrentKit == 0) return BodyGO;
        return BodysGO[CurrentKit - 1].gameObject;
    }

    /// <summary>
    /// Inits the body kits.
    /// </summary>
    void InitializeBodyKits()
    {
        // _bodys collects the kit roots and _bodyes the body meshes of kits 1 and up, so BodysGO
        // is one shorter than BodyKitsGO.
        List<Transform> _bodys = new List<Transform>(), _bodyes = new List<Transform>();
        BodyContainer = TF.Find("Body");
        // Raises the body by 0.015 once; suspension offsets are added on top of that.
        BodyContainer.localPosition += new Vector3(0, 0.015f, 0);
        // Scans kit_standart, then kit01 to kit04, and stops at the first missing one, so a gap
        // hides every later kit. Example: standard, kit01 and kit02 present give KitCount 3.
        for (int _i = 0; _i < 5; _i++)
        {
            string _body_name = "kit_standart";
            if (_i == 0)
            {
                BodyGO = BodyContainer.Find(_body_name).Find("body").gameObject;
            }
            if (_i > 0)
                _body_name = "kit0" + _i.ToString();

            Transform _body = BodyContainer.Find(_body_name);
            if (_body != null)
            {
                _bodys.Add(_body);
                if (_i > 0)
                {
                    string _body_body = "kit0" + _i.ToString() + "_body";
                    _bodyes.Add(_body.Find(_body_body));
                }
            }
            else
                break;
        }
        BodyKitsGO = _bodys.ToArray();
        BodysGO = _bodyes.ToArray();
        KitCount = BodyKitsGO.Length;
    }

    /// <summary>
    /// Shows the body kit.
    /// </summary>
    void ShowBodyKit(int _kit_n)
    {
        Debug.Log("show body kit " + _kit_n);
        // _kit_n is the kit number minus one, so -1 means the standard kit. Values past the last
        // kit leave the current kit unchanged. Only the chosen kit root stays active.
        if (_kit_n + 1 >= KitCount)
            return;
        CurrentKit = _kit_n + 1;
        for (int _i = 0; _i < KitCount; _i++)
        {
            if (_i == CurrentKit) {
                BodyKitsGO[_i].gameObject.SetActiveRecursively(true);
            }
            else {
                BodyKitsGO[_i].gameObject.SetActiveRecursively(false);
            }
        }
        // Then the wheels move, and the shadow, the rear lights and the race exhausts are rebuilt,
        // all reading the new CurrentKit.
        Transform _wheels = ReturnWheelsKit();
        ChangeWheelsPosition(_wheels);
        //is's chevelle
        if (CarName == "Chevelle" && !ShopInfo.UniqueOffersHistory[3]) {
            GetCurrentBody().GetComponent<MeshRenderer>().material.SetTexture("_MainTex", null);
        }
        UpdatePlayerCarShadow();
        InitializeRearLights();
        if(RaceMode)
            InitializeExhausts();
    }
    /// <summary>
    /// Uses the kit's own wheel layout when wheels_kit0N exists, and the standard layout otherwise.
    /// </summary>
    Transform ReturnWheelsKit() {
        string _std = "wheels_kit_standart"; //ищем колеса обычного кита
        if (CurrentKit > 0 && WKits[CurrentKit - 1]) { //если колеса в наборе с таким индексом имеются, то переставляем боевые колеса в их положение
            _std = "wheels_kit0" + CurrentKit;
        }
        return RecursiveFindTransform(_std);
    }
    /// <summary>
    /// The standard kit's wheels are the ones moved. When _new is the standard kit itself, the
    /// positions saved in Init are restored instead of being read from it.
    /// </summary>
    void ChangeWheelsPosition(Transform _new) {
        //FL FR RL RR
        string[] _n = new string[] { "FL", "FR", "RL", "RR" };
        Transform _curr_kit_tr = SWheelsTransform; //если в текущем наборе нет колес, то их позиции остаются по умолчанию
        for(int _i = 0; _i < 4; _i++) {
            Vector3 _new_pos;
            if(_curr_kit_tr != _new)
                _new_pos = _new.Find("wheel" + _n[_i]).localPosition;
            else
                _new_pos = WheelsPosition[_i];
            _curr_kit_tr.Find("wheel" + _n[_i]).localPosition = _new_pos;
        }
    }
    /// <summary>
    /// Finds the four tires, resets their rotation and yaws the front pair by -33°. Then it fills
    /// the per-tire-type tables and copies the three tire meshes from a temporary TiresModels
    /// instance, which is destroyed afterwards.
    /// </summary>
    void InitializeWheels(bool _race)
    {
        for (int _i = 0; _i < 4; _i++)
        {
            WheelsGO[_i] = RecursiveFindTransform("Tire" + WheelsString[_i]).gameObject;
            Transform _tire_tr = WheelsGO[_i].transform;
            _tire_tr.localEulerAngles = Vector3.zero;
            if (_i < 2)
            {
                _tire_tr.localEulerAngles = new Vector3(0, -33, 0);
            }
            for (int _t = 0; _t < _tire_tr.childCount; _t++)
            {
                string _name = _tire_tr.GetChild(_t).name;
                // Brake children are destroyed in races and stored in BrakesGO otherwise.
                if (_name.Contains("Brake")) {
                    if(_race) {
                        Destroy(_tire_tr.GetChild(_t).gameObject);
                    }
                    else {
                        BrakesGO[_i] = _tire_tr.GetChild(_t).gameObject;
                    }
                }
            }
        }
        CurrentDiskTransform = new Transform[WheelsGO.Length];
        BrakeDist = -0.015f;
        BrakesScale = new float[] { 0.615f, 0.57f, 0.535f };
        ProfilesDepth = new float[] { 0.09f, 0.091f, 0.088f };
        DiskPhysicsGauge = new Vector2[] { new Vector2(0.3339f, 0.3357f), new Vector2(0.3135f, 0.3152f), new Vector2(0.2903f, 0.2919f) };

        TiresModels = new Mesh[3];
        GameObject _tires = (GameObject)Instantiate(Resources.Load("TiresModels", typeof(GameObject)));
        for (int _i = 0; _i < 3; _i++)
        {
            GameObject _tire = _tires.transform.Find("Tire" + (_i + 1)).gameObject;
            TiresModels[_i] = _tire.GetComponent<MeshFilter>().mesh;
        }
        Destroy(_tires);
    }
    /// <summary>
    /// Inits the wheels.
    /// </summary>
    void ChangeWheels(DefWheelData _wheel_data)
    {
        // The disk is set first, then ChangeTire sets the tire and rebuilds the disk for the new
        // tire type; the flag then enables ShowHideWheels.
        int _tire_id = _wheel_data.TyreType;
        int _disk_id = _wheel_data.DiskID;
        CurrentTireType = _tire_id;
        CurrentDiskID = _disk_id;
        ChangeDisk(CurrentDiskID);
        ChangeTire(CurrentTireType);
        WheelsIsInitialized = true;
    }

    /// <summary>
    /// Tire ids 0 to 2 index TiresModels and the tables. Each brake's X scale is divided by half
    /// the tire's X scale to keep it uniform: a tire X of 2.5 gives a factor of 0.8, so for type 0
    /// the brake X is 0.615 × 0.8 = 0.492. Disks are rebuilt because their size depends on the tire
    /// type.
    /// </summary>
    public void ChangeTire(int _id)
    {
        CurrentTireType = _id;
        for (int _i = 0; _i < WheelsGO.Length; _i++)
        {
            MeshFilter _mf = WheelsGO[_i].GetComponent<MeshFilter>();
            _mf.mesh = TiresModels[_id];
            //компенсация растяжения тормозного диска при растяжении скейла колеса по оси X
            Transform _brake_Tr = WheelsGO[_i].transform.Find("Brake");
            float _tire_scale_x = WheelsGO[_i].transform.localScale.x;
            float _scale_x_offset = 2f / _tire_scale_x;

            float _new_scaleV = BrakesScale[CurrentTireType];
            _brake_Tr.localScale = new Vector3(_new_scaleV * _scale_x_offset, _new_scaleV, _new_scaleV);
        }
        ChangeDisk(CurrentDiskID);
    }

    public Color GetBodyColor() {
        return GetCurrentBody().GetComponent<MeshRenderer>().material.color;
    }

    /// <summary>
    /// Colors the current body and its sibling base, if present; base is looked up under the body's
    /// parent.
    /// </summary>
    void SetBodyColor(Color _color) {
        Transform _curr_body = GetCurrentBody().transform;
        Transform[] _body_parts = new Transform[] { _curr_body, _curr_body.parent.Find("base") };
        for(int _i = 0; _i < _body_parts.Length; _i++) {
            if(_body_parts[_i] != null) {
                _body_parts[_i].gameObject.GetComponent<MeshRenderer>().material.color = _color;
            }
        }
    }

    /// <summary>
    /// A positive _diff selects a lower disk id.
    /// </summary>
    public void ShiftDisk(int _diff)
    {
        ChangeDisk(CurrentDiskID - _diff);
    }

    public void ShiftTire(int _diff)
    {
        ChangeTire(CurrentTireType + _diff);
    }

    /// <summary>
    /// Toggles both front flares between 0 and 0.55, based on the first flare's current state.
    /// </summary>
    public void SwitchFrontFlares()
    {
        bool _flares_on = FrontFlares[0].brightness != 0;
        for (int _i = 0; _i < FrontFlares.Length; _i++)
        {
            FrontFlares[_i].brightness = _flares_on ? 0 : 0.55f;
        }
    }

    /// <summary>
    /// переключает включенность всех рендеров автомобиля по состоянию рендера текущего кузова;
    /// при флаге _force все рендеры включаются
    /// </summary>
	public void SwitchAllChildrenVisibility(bool _force = false)
    {
        // Example: with the body renderer enabled and _force false the result is false, hiding
        // every renderer; with it disabled the result is true.
        GameObject _curr_body = GetCurrentBody();
        bool _enabled = _curr_body.GetComponent<MeshRenderer>().enabled;
        _enabled = !_enabled || _force;
        RecursiveSetRendersState(_enabled, CarGO.transform);
    }
    /// <summary>
    /// Depth-first, starting with the given transform itself.
    /// </summary>
    void RecursiveSetRendersState(bool _enabled, Transform _tf)
    {
        MeshRenderer _mr = _tf.gameObject.GetComponent<MeshRenderer>();
        if (_mr != null) {
            _mr.enabled = _enabled;
        }
        for (int _i = 0; _i < _tf.childCount; _i++)
        {
            Transform _child = _tf.GetChild(_i);
            RecursiveSetRendersState(_enabled, _child);
        }
    }

    /// <summary>
    /// Flicker example: with a period of 1 and direction false, after 0.5 s the coefficient is 0.5
    /// and the alpha is 0.5 × 0.8 = 0.4. Once the timer reaches the period it resets and the
    /// direction flips, so the alpha falls and then rises, each over one period.
    /// </summary>
    public void Update() {
        if(NeonRearPlaneRender != null && NeonFlickerPeriod != -1) {
            NeonCurFlickerTime += Time.deltaTime;
            float _fl_coef = NeonCurFlickerTime / NeonFlickerPeriod;
            if(NeonCurFlickerDir) {
                SetNeonAlpha(_fl_coef);
            }
            else {
                SetNeonAlpha(1 - _fl_coef);
            }
            if(NeonFlickerPeriod <= NeonCurFlickerTime) {
                NeonCurFlickerTime = 0;
                NeonCurFlickerDir = !NeonCurFlickerDir;
            }
        }
        if (CurrentShadow != null) {//обновление положения тени персонального автомобиля
            Vector3 _curr_car_pos = TF.position;
            Vector3 _npos = CalcShadowInitShadowPos;
            // The plane moves by the car's displacement since creation, stays at its creation
            // height, and copies only the car's yaw.
            _npos += _curr_car_pos - CalcShadowInitCarPos;
            _npos.y = CalcShadowInitShadowPos.y;
            CurrentShadow.position = _npos;
            Vector3 _sh_eul = TF.eulerAngles;
            _sh_eul.x = _sh_eul.z = 0;
            CurrentShadow.eulerAngles = _sh_eul;
        }
    }
    /// <summary>
    /// Changes the disk.
    /// </summary>
    public void ChangeDisk(int _id)
    {
        CurrentDiskID = _id;
        for (int _i = 0; _i < WheelsGO.Length; _i++)
        {
            if (CurrentDiskTransform[_i] != null)
            {
                Destroy(CurrentDiskTransform[_i].gameObject);
            }
            GameObject _instance = (GameObject)Instantiate(Resources.Load("DisksModels/" + GetCorrectDiskName(_id), typeof(GameObject)));
            Transform _wheel_tr = _instance.transform;
            _wheel_tr.parent = WheelsGO[_i].transform;
            // Tire type 2 shifts the disk 0.0018 along X.
            _wheel_tr.localPosition = new Vector3(CurrentTireType == 2 ? 0.0018f : 0f, 0, 0);
            _wheel_tr.localEulerAngles = new Vector3(0, 90, 0);


            // Mesh bounds multiplied by the local scale give the disk's size in tire space before
            // fitting.
            Vector3 _wheel_mesh_size = _instance.GetComponent<MeshFilter>().sharedMesh.bounds.size;
            Vector3 _physical_w_scale = new Vector3(DiskPhysicsGauge[CurrentTireType].x, DiskPhysicsGauge[CurrentTireType].y, 0);

            _wheel_mesh_size.Scale(_wheel_tr.localScale);
            DiskData1 _dd = _instance.GetComponent<DiskData1>();

            float _brake_pos = BrakeDist;
            bool _hide_br = false;
            // A DiskData1 component on the prefab overrides the depth, the brake offset and brake
            // hiding; otherwise the table depth and BrakeDist apply.
            if (_dd != null) {
                _physical_w_scale.z = _dd.ProfilesDepth[CurrentTireType];
                _brake_pos = _dd.BrakeDistance;
                _hide_br = _dd.HideBrakes;
            }
            else {
                _physical_w_scale.z = ProfilesDepth[CurrentTireType];
            }
            // Left wheels (0 and 2) go to layer 15 and right wheels (1 and 3) to layer 14.
            int _layer_numb = _i == 0 || _i == 2 ? 15 : 14;

            _instance.layer = _layer_numb;
            Transform _brake_tr = WheelsGO[_i].transform.Find("Brake");
            if (_brake_tr != null) {
                _brake_tr.localPosition = new Vector3(_brake_pos, 0, 0);
                _brake_tr.gameObject.SetActive(!_hide_br); //диск может скрыть тормоз колеса
            }

            // Each axis becomes scale × target / size: a scale of 1, bounds X of 0.6678 and a
            // target of 0.3339 give an X scale of 0.5.
            Vector3 _result_scale = _wheel_tr.localScale;
            Vector3 _scale_result_components = new Vector3(
                _physical_w_scale.x / _wheel_mesh_size.x,
                _physical_w_scale.y / _wheel_mesh_size.y,
                _physical_w_scale.z / _wheel_mesh_size.z
            );
            _result_scale.Scale(_scale_result_components);
            _wheel_tr.localScale = _result_scale;
            _instance.name = GetCorrectDiskName(_id);
            CurrentDiskTransform[_i] = _wheel_tr;
            DisksGO[_i] = _instance;
        }
    }
    /// <summary>
    /// Pads the id to two digits: 7 gives Disk07, 12 gives Disk12.
    /// </summary>
    string GetCorrectDiskName(int _disk_id) {
        return "Disk" + (_disk_id < 10 ? "0" : "") + _disk_id.ToString();
    }

    public void SetNearHideObjectsVisState(bool _state) {
        DriverGO.SetActiveRecursively(_state);
    }

    /// <summary>
    /// Toggles the front tires (0 and 1), all four disks, the shadow projector and the front
    /// elements; needs InitializeShadow to have run.
    /// </summary>
    public void SetFarHideObjectsVisState(bool _state) {
        for(int _i = 0; _i < 2; _i++) {
            WheelsGO[_i].SetActiveRecursively(_state);
        }
        for(int _i = 0; _i < 4; _i++) {
            DisksGO[_i].SetActiveRecursively(_state);
        }
        ShadowProjectorGO.SetActiveRecursively(_state);
        if(FrontElementsGO != null)
            FrontElementsGO.SetActiveRecursively(_state);
    }

    /// <summary>
    /// Toggles the same set as SetFarHideObjectsVisState, without the shadow projector.
    /// </summary>
    public void SetAngleHideUserObjects(bool _state) {
        for(int _i = 0; _i < 2; _i++) {
            WheelsGO[_i].SetActiveRecursively(_state);
        }
        for(int _i = 0; _i < 4; _i++) {
            DisksGO[_i].SetActiveRecursively(_state);
        }
        if(FrontElementsGO != null)
            FrontElementsGO.SetActiveRecursively(_state);
    }
}
