/*
 * Drives the race-scene HUD and its popup windows. A caller passes the RoadController to Init,
 * which caches child labels by name, shows the boss or the money info panel depending on the race
 * mode, and opens the PP window until acceptance is stored. After that, per-frame update methods
 * move the car block over the car and refresh the nitro, place, distance and panel texts. Popups
 * are shown and hidden on request, and button handlers forward the player's choice to RC.GC. The
 * final window builds a list of timed animation steps that a coroutine plays in order, and a tap
 * in Update fast-forwards them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using KGFUtils;

public class RT_RaceUIController : MonoBehaviour
{

    public RectTransform NextBossInfoBlock;
    public Text NextBossNameAndDistanceLabel;
    public Text DebugLabel;

    public RectTransform IsntEnoughWindowTF;

    public RectTransform CarBlockTF;
    /// <summary>
    /// Slot 0 shows the place or multiplier text and slot 1 shows the speed; both are looked up by
    /// child name in Init.
    /// </summary>
    Text[] CarBlockLabels;

    public GameObject PrototypePanelGO;
    public GameObject FullLoadingWindowGO;
    public GameObject ContinueRaceWindowGO;
    public GameObject InformationWindowGO;
    public GameObject PauseButtonGO;
    public Text ContinueRaceWindowTimer;
    public GameObject PP_WindowGO;

    public Transform BossRaceInformationPanel;
    public Image BossBeatedScenePhoto;
    Image BossRacePhoto;
    Text[] BossRaceInformationLabels;

    public Transform MoneyRaceInformationPanel;
    Text[] MoneyRaceInformationLabels;

    public Transform EnterExitTaskWindow;

    public RectTransform BossBeatedWindow;

    public RectTransform FinalWindow;
    Text[] FinalWindowLabels;
    RectTransform[] FinalWindowTasks;

    public RectTransform PauseMenu;

    public Image NitroFillLine;
    GameObject[] NitroButtonsGO;
    /// <summary>
    /// Cached button state, so UpdateNitroFillLineState only walks the tagged buttons when
    /// visibility actually flips.
    /// </summary>
    bool NitroButtonsVisibility = false;

    public Transform NextObjectNotify;
    /// <summary>
    /// Local x positions for lanes 0 to 3. SetNextObjectInfo indexes this array directly with its
    /// lane argument.
    /// </summary>
    float[] NextObjectNotifyLinesPos = new float[] { -65f, -22f, 22f, 65f };
    Text[] NextObjectLabels;

    RectTransform CanvasRT;
    Camera MainCamera;

    RoadController RC;

    /// <summary>
    /// True while PlanAnimCombination runs; Update only raises the skip flag in that window.
    /// </summary>
    bool AnimCombinationActive = false;
    /// <summary>
    /// Set by a tap in Update. While it is set, PlanAnimCombination snaps steps to their end state.
    /// </summary>
    bool AnimCombSkipState = false;

    public void Init(RoadController _rc) {
        RC = _rc;

        // The car block's parent canvas size is used later by UpdateCarBlockInfo to re-centre
        // screen coordinates.
        CanvasRT = CarBlockTF.parent.gameObject.GetComponent<RectTransform>();
        RescaleCarBlock();

        // A missing key reads as 0, so the PP window opens on every race until AcceptPrivacyPolicy
        // stores 1.
        if (PlayerPrefs.GetInt("AcceptPrivacyPolicy", 0) == 0) {
            VisiblePPWindow(true);
        }

        CarBlockLabels = new Text[] {
            CarBlockTF.Find("Place").Find("Number").gameObject.GetComponent<Text>(),
            CarBlockTF.Find("Speed").Find("Number").gameObject.GetComponent<Text>()
        };

        NextObjectLabels = new Text[] {
            NextObjectNotify.Find("Distance").gameObject.GetComponent<Text>()
        };

        // The order matters: UpdateMoneyRaceInformation fills these nine labels from its
        // concatenated input in exactly this order.
        string[] MRILockup = { 
            "TaskTitle", "TaskDescription", "InfoTitle", "InfoValue", "ScoreTitle", "ScoreValue", "MultiplierTitle", "MultiplierTotal", "MultiplierCalculation" 
        };

        MoneyRaceInformationLabels = new Text[MRILockup.Length];
        for (int i = 0; i < MRILockup.Length; i++) {
            MoneyRaceInformationLabels[i] = MoneyRaceInformationPanel.Find(MRILockup[i]).gameObject.GetComponent<Text>();
        }

        string[] BRILookup = { 
            "Rank", "RemainToBoss", "NextBossTitle", "NextBossValue"
        };

        // Only the first four slots are assigned; slot 0 is "Rank", slot 1 is "RemainToBoss" and
        // slot 3 is "NextBossValue", as used below.
        BossRaceInformationLabels = new Text[MRILockup.Length];
        for (int i = 0; i < BRILookup.Length; i++) {
            BossRaceInformationLabels[i] = BossRaceInformationPanel.Find(BRILookup[i]).gameObject.GetComponent<Text>();
        }

        BossRacePhoto = BossRaceInformationPanel.Find("Photo").gameObject.GetComponent<Image>();

        string[] FWLookup = {
            "Result", "Desctiption", "Advice"
        };

        FinalWindowLabels = new Text[FWLookup.Length];
        Transform FWObjectsParent = FinalWindow.Find("Objects");
        Transform FWTasksParent = FWObjectsParent.Find("Tasks");

        for (int i = 0; i < FWLookup.Length; i++) {
            FinalWindowLabels[i] = FWObjectsParent.Find(FWLookup[i]).gameObject.GetComponent<Text>();
        }

        // The first three children of "Tasks" become task plates; ShowFinalBossWindow pairs them
        // one-to-one with the active day tasks.
        FinalWindowTasks = new RectTransform[3];
        for (int i = 0; i < 3; i++) {
            FinalWindowTasks[i] = FWTasksParent.GetChild(i).gameObject.GetComponent<RectTransform>();
        }

        if (RC.GC.Mode == RaceType.Boss) {

            BossRaceInformationPanel.gameObject.SetActiveRecursively(true);
            MoneyRaceInformationPanel.gameObject.SetActiveRecursively(false);


        } else {

            BossRaceInformationPanel.gameObject.SetActiveRecursively(false);
            MoneyRaceInformationPanel.gameObject.SetActiveRecursively(true);

        }

        MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        NitroButtonsGO = GameObject.FindGameObjectsWithTag("NitroButton");
        // Assumes the tagged buttons start visible, so the following false call really hides them.
        NitroButtonsVisibility = true;
        // Grind races hide both the nitro fill bar and the nitro buttons.
        if (RC.GC.Mode == RaceType.Grind) {
            NitroFillLine.transform.parent.gameObject.SetActive(false);
            VisibleNitroButtons(false);
        }
        // In promo mode every Canvas found in the scene is deactivated, including the one holding
        // this HUD.
        if (MakePromoMode.Active) {
            var canvases = GameObject.FindObjectsOfType<Canvas>();
            for (int i = 0; i < canvases.Length; i++) {
                canvases[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The scale is proportional to screen width relative to 1920 px; for example, a 960 px wide
    /// screen gives half of the constant factor.
    /// </summary>
    public void RescaleCarBlock() {
        var _wr = (float)Screen.width / 1920f;
        CarBlockTF.localScale = Vector3.one * 1.264911f * _wr;
    }

    /// <summary>
    /// With _forced set, _text is shown verbatim; otherwise it is treated as a key into
    /// Localiz.Dict.
    /// </summary>
    public void OpenInformationWindow(string _text, bool _forced = false) {

        InformationWindowGO.SetActiveRecursively(true);
        InformationWindowGO.transform.Find("Window").Find("PressToContinueText").GetComponent<Text>().text = Localiz.Native("нажми для продолжения");
        InformationWindowGO.transform.Find("Window").Find("Text").GetComponent<Text>().text = _forced ? _text : Localiz.Dict[_text];

    }

    public void CloseInformationWindowHandler() {

        InformationWindowGO.SetActiveRecursively(false);

    }

    public void HideInformationPanels() {
        BossRaceInformationPanel.gameObject.SetActive(false);
        MoneyRaceInformationPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the crash popup with the pause button hidden and starts its countdown at 9.
    /// </summary>
    public void OpenContinueRaceWindow(bool _ad_possible, float _gold_count) {
        PauseButtonGO.SetActive(false);
        ContinueRaceWindowGO.transform.ChildTxt("CrashTitle").text = Localiz.Native("АВАРИЯ!");
        ContinueRaceWindowGO.transform.ChildTxt("Ask").text = Localiz.Native("Продолжить гонку?");
        ContinueRaceWindowGO.SetActiveRecursively(true);
        var gold_variant = ContinueRaceWindowGO.transform.Find("Buttons").Find("GoldButton");
        // Without an ad option the video button is hidden and the gold button is moved to x = 0,
        // so it sits alone in the middle.
        if (!_ad_possible) {
            ContinueRaceWindowGO.transform.Find("Buttons").Find("VideoAdButton").gameObject.SetActive(false);
            var _gb_lp = gold_variant.localPosition;
            _gb_lp.x = 0f;
            gold_variant.localPosition = _gb_lp;
        }
        // Spaces are stripped from the formatted gold amount before it is shown.
        gold_variant.Find("Amount").GetComponent<Text>().text = Localiz.Gold(_gold_count).Replace(" ", String.Empty);
        Animator anim = ContinueRaceWindowGO.GetComponent<Animator>();
        anim.enabled = true;
        anim.Play("ContinueRaceWindow");
        ChangeContinueRaceWindowTimer(9);
    }

    /// <summary>
    /// Freezes or resumes the popup's animation by toggling its Animator, not by changing time
    /// scale.
    /// </summary>
    public void SetContinueWindowPausetState(bool _pause) {
        Animator anim = ContinueRaceWindowGO.GetComponent<Animator>();
        anim.enabled = !_pause;
    }

    /// <summary>
    /// Each positive value plays a tick sound and shows the number. Zero cancels the offer and
    /// leaves the previous number on screen.
    /// </summary>
    public void ChangeContinueRaceWindowTimer(int _value) {
        if (_value > 0) { 
            RT_RaceSoundController.Instance.PlayTimer(); 
        }
        if (_value == 0) {
            CRW_CancelOffer();
            return;
        }
        ContinueRaceWindowTimer.text = _value.ToString();
    }

    /// <summary>
    /// Choice codes passed to GC: 1 is the video-ad option and 2 is the gold option.
    /// </summary>
    public void CRW_ChoseAdVideoVariant() {
        RC.GC.ChooseCRWHandler(1);
    }

    public void CRW_ChoseGoldVariant() {
        RC.GC.ChooseCRWHandler(2);
    }

    public void CRW_CancelOffer() {
        RC.GC.CancelCRWHandler();
    }

    public void CloseContinueRaceWindow() {
        PauseButtonGO.SetActive(true);
        ContinueRaceWindowGO.SetActive(false);
    }

    /// <summary>
    /// Save is called right away, so the acceptance persists even if the app is killed before a
    /// normal save.
    /// </summary>
    public void AcceptPrivacyPolicy() {
        PlayerPrefs.SetInt("AcceptPrivacyPolicy", 1);
        PlayerPrefs.Save();
        VisiblePPWindow(false);
    }

    /// <summary>
    /// Texts are refreshed from Localiz.Dict only when showing; hiding just deactivates the window.
    /// </summary>
    public void VisiblePPWindow(bool _vis) {
        if (_vis) {
            PP_WindowGO.transform.Find("Text").gameObject.GetComponent<Text>().text = Localiz.Dict["PP_WindowTitle"];
            PP_WindowGO.transform.Find("Link").gameObject.GetComponent<Text>().text = Localiz.Dict["PP_WindowLink"];
            PP_WindowGO.transform.Find("Button").Find("Text").gameObject.GetComponent<Text>().text = Localiz.Dict["PP_WindowButton"];
        }
        PP_WindowGO.SetActiveRecursively(_vis);
    }

    void VisibleNitroButtons(bool _vis) {
        NitroButtonsVisibility = _vis;
        for (int i = 0; i < NitroButtonsGO.Length; i++) {
            NitroButtonsGO[i].SetActive(_vis);
        }
    }

    /// <summary>
    /// Plays each step in list order: sound, optional delay, then the performer is called every
    /// frame with progress from 0 to 1 over Duration. When the skip flag is already set, skippable
    /// steps jump straight to 1. A step with UnableToSkip instead clears the flag and plays
    /// normally, although a new tap during its frames still snaps it. After the last step, the
    /// sound stops and _end_handler runs.
    /// </summary>
    IEnumerator PlanAnimCombination(List<RT_UIAnimComb> _combs, Action _end_handler) {
        AnimCombinationActive = true;
        for (int i = 0; i < _combs.Count; i++) {
            RT_UIAnimComb _comb = _combs[i];
            if (AnimCombSkipState && !_comb.UnableToSkip) {
                _comb.Perfomer(1f);
                continue;
            }
            AnimCombSkipState = false;
            float _time = 0f;
            float _duration = _comb.Duration;
            float _percent = 0f;
            RT_RaceSoundController.Instance.PlayFinalWindowSound(_comb.Sound);
            if (_comb.Delay > 0f) {
                yield return new WaitForSeconds(_comb.Delay);
            }
            // Example: with Duration 0.4 and frames of 0.1 s, progress goes 0.25, 0.5, 0.75, 1,
            // and the last value is clamped so the performer never sees more than 1.
            while (_percent < 1f) {
                if (AnimCombSkipState) {
                    _comb.Perfomer(1f);
                    break;
                }
                _time += Time.deltaTime;
                _percent = _time / _duration;
                if (_percent > 1f) { _percent = 1F; }
                _comb.Perfomer(_percent);
                yield return null;
            }
        }
        AnimCombSkipState = false;
        RT_RaceSoundController.Instance.StopFinalWindowSound();
        _end_handler();
        AnimCombinationActive = false;
    }

    /// <summary>
    /// Called with the current nitro fraction; any value at or below zero hides the buttons and any
    /// positive value shows them again.
    /// </summary>
    public void UpdateNitroFillLineState(float _state) {
        NitroFillLine.fillAmount = _state;
        if (_state <= 0f) {
            if (NitroButtonsVisibility) {
                VisibleNitroButtons(false);
            }
        } else {
            if (!NitroButtonsVisibility) {
                VisibleNitroButtons(true);
            }
        }
    }

    public void UpdateCarBlockInfo(bool _grind, Vector3 pos, String _place_or_multi, int _speed) {
        // WorldToScreenPoint measures from the bottom-left corner, and subtracting half the canvas
        // size moves the origin to the centre. For example, point (960, 540) on a 1920×1080 canvas
        // maps to (0, 0).
        CarBlockTF.localPosition = MainCamera.WorldToScreenPoint(pos) - new Vector3(CanvasRT.sizeDelta.x / 2f, CanvasRT.sizeDelta.y / 2f, 0f);
        // In grind mode the first slot shows only the given text, with no place suffix added.
        CarBlockLabels[0].text = _place_or_multi + (_grind ? String.Empty : Localiz.Native("\n<size=19>место</size>"));
        CarBlockLabels[1].text = _speed.ToString() + Localiz.Native("\n<size=19>км/ч</size>");
    }

    public void UpdateBossInfo(float _distance) {
        // Distances of 50 or less clear the label. For example, 123.6 is shown as "124М".
        NextBossNameAndDistanceLabel.text = _distance > 50 ? String.Format("<size=20><b><color=#77d300>{0}М</color></b></size>", Mathf.RoundToInt(_distance).ToString()) : String.Empty;
    }

    public void UpdateDebugLabel(string _info) {
        DebugLabel.text = _info;
    }

    public void VisibleFullLoadingWindow(bool _vis) {
        if (_vis) {
            // The integer overload excludes the upper bound, so one of backgrounds 1 to 8 is
            // loaded.
            var _sprite = Resources.Load(@"LoadingBackgrounds\" + UnityEngine.Random.RandomRange(1, 9).ToString(), typeof(Sprite)) as Sprite;
            FullLoadingWindowGO.transform.Find("Background").GetComponent<Image>().sprite = _sprite;
            // The chosen sprite and advice text are also stored in MiddleSceneData as well as
            // being shown here.
            MiddleSceneData.LoadBackground = _sprite;
            var _adv_lockup = Localiz.Structs["Advices"];
            // When the first roll is not 0, the index is rolled again, which gives index 0 extra
            // weight. With 4 advices, index 0 comes up with chance 1/4 + 3/4·1/4 = 7/16.
            var _adv_id = UnityEngine.Random.RandomRange(0, _adv_lockup.Length);
            if (_adv_id != 0) {
                _adv_id = UnityEngine.Random.RandomRange(0, _adv_lockup.Length);
            }
            MiddleSceneData.Advice = Localiz.Native("СОВЕТ: ") + _adv_lockup[_adv_id];
            FullLoadingWindowGO.transform.Find("AdviceLabel").GetComponent<Text>().text = MiddleSceneData.Advice;
        }
        FullLoadingWindowGO.SetActiveRecursively(_vis);
    }

    public void ShowBossBeatedWindow(int _id) {
        Debug.Log("ShowBossBeatedWindow");
        PauseButtonGO.SetActive(false);
        BossBeatedWindow.gameObject.SetActiveRecursively(true);
        Animator anim = BossBeatedWindow.gameObject.GetComponent<Animator>();
        anim.Play("BossBeatedWindow");
    }

    public void CloseBossBeatedWindow() {
        Animator anim = BossBeatedWindow.gameObject.GetComponent<Animator>();
        anim.Play("CloseBossBeatedWindow");
    }

    public void OpenIsntEnoughMoneyWindow(float _gold, string _price) {
        IsntEnoughWindowTF.gameObject.SetActiveRecursively(true);
        Transform TF_IsntEnoughWindowTF = IsntEnoughWindowTF.Find("Window");
        TF_IsntEnoughWindowTF.ChildTxt("Text").text = String.Format(Localiz.Native("На счету не хватает золота! Но ты можешь докупить его. Хочешь купить {0} за {1}?"), Localiz.Gold(_gold), _price);
        TF_IsntEnoughWindowTF.Find("ConfirmButton").ChildTxt("Text").text = Localiz.Native("КУПИТЬ ЗОЛОТО");
        TF_IsntEnoughWindowTF.Find("CancelButton").ChildTxt("Text").text = Localiz.Native("ОТМЕНА");
    }

    /// <summary>
    /// Every button first closes the window; only id 0 forwards choice code 3 to GC.
    /// </summary>
    public void IsntEnoughMoneyWindowHandler(int _id) {
        CloseIsntEnoughMoneyWindow();
        if (_id == 0) { 
            RC.GC.ChooseCRWHandler(3);
        }
    }

    /// <summary>
    /// Closing also re-enables the continue popup's Animator, so its countdown animation resumes.
    /// </summary>
    public void CloseIsntEnoughMoneyWindow() {
        IsntEnoughWindowTF.gameObject.SetActiveRecursively(false);
        SetContinueWindowPausetState(false);
    }

    /// <summary>
    /// Requires at least three labels (result, description, reward/advice) and at least three
    /// active day tasks, because both are indexed by the cached slot counts. The garage and restart
    /// buttons stay hidden until the animation sequence finishes.
    /// </summary>
    public void ShowFinalBossWindow(bool _success, string[] _labels, Func<float, string> _reward_func, bool _enable_restart) {
        List<DayTaskData> _tasks = DayTasksController.Instance.GetActiveDayTasks();
        CarBlockTF.gameObject.SetActiveRecursively(false);
        FinalWindow.gameObject.SetActiveRecursively(true);
        FinalWindow.Find("Objects").Find("GarageButton").gameObject.SetActive(false);        
        FinalWindow.Find("Objects").Find("Restart").gameObject.SetActive(false);        

        PauseButtonGO.SetActive(false);
        for (int i = 0; i < FinalWindowLabels.Length; i++) {
            FinalWindowLabels[i].text = _labels[i];
        }
        for (int i = 0; i < FinalWindowTasks.Length; i++) {
            // The plates are filled before the completion flags are changed below, so they first
            // show each task's state from before the race.
            FinalWindowTasks[i].FillTaskPlate(_tasks[i]);
        }

        BeforeRaceInfo _brd = MiddleSceneData.BeforeRaceData;
        AfterRaceInfo _ard = MiddleSceneData.AfterRaceData;
        
        Transform _cstate_block_tf = FinalWindow.Find("Objects").Find("CarState");
        Image _damage_line = _cstate_block_tf.Find("DamageLineFill").gameObject.GetComponent<Image>();
        Text[] _cstate_texts = new Text[] {
            _cstate_block_tf.ChildTxt("StateTitle"),
            _cstate_block_tf.ChildTxt("RepairAdvice"),
            _cstate_block_tf.ChildTxt("DamageStatePercent")
        };

        Transform _score_block_tf = _cstate_block_tf.Find("Score");

        _cstate_texts[0].text = Localiz.Native("Состояние машины:");
        // Decides up front, using the unclamped health after all crashes, whether the
        // repair-warning steps are added.
        bool _granted_repair = BalanceDB.CalculateDamagesType(_brd.CarDBInfo, _brd.CarHealth - _ard.CrashCount * _brd.DamageByOneCrash) != DamageTypeE.None;

        // Health shown at progress _p: crashes from earlier races count fully and this race's
        // crashes scale with _p. For example, with health 1, 3 crashes in total, 2 of them this
        // race and 0.1 damage each, the bar moves from 0.9 at 0 to 0.7 at 1. The value is never
        // drawn below 0.25.
        Action<float> _fill_cstate_block = (_p) => {

            float _crst_by_percent = _brd.CarHealth - (_ard.CrashCount - _ard.LastRaceCrashCount) * _brd.DamageByOneCrash - _ard.LastRaceCrashCount * _brd.DamageByOneCrash * _p;
            if (_crst_by_percent < 0.25f) { _crst_by_percent = 0.25f; }
            float _result_score = BalanceDB.CalculateCarScore(_brd.UpgradesLevel, _brd.CarDBInfo, _crst_by_percent);
            DamageTypeE _damage_type = BalanceDB.CalculateDamagesType(_brd.CarDBInfo, _crst_by_percent);

            // The repair verdict appears only once the counter reaches exactly 1; intermediate
            // frames clear it.
            if (_p == 1f) {
                _cstate_texts[1].text = _damage_type == DamageTypeE.None ? Localiz.Native("Ремонт не требуется.") : Localiz.Native("<color=#E50000FF><b>ТРЕБУЕТСЯ\nРЕМОНТ!</b></color>");
            } else {
                _cstate_texts[1].text = String.Empty;
            }
            _cstate_texts[2].text = String.Format("{0}%", Mathf.RoundToInt(_crst_by_percent * 100));

            HelpUI.FillScoreBlock(Mathf.RoundToInt(_result_score), _score_block_tf.gameObject, HelpUI.GetCarHealthColor(_damage_type));

            _damage_line.fillAmount = _crst_by_percent;
            _damage_line.color = HelpUI.GetCarHealthColor(_damage_type);

        };
        _fill_cstate_block(0f);

        List<RT_UIAnimComb> _anim_combinations = new List<RT_UIAnimComb>();

        RectTransform _title_rect_tf = FinalWindowLabels[0].rectTransform;

        // The title grows by up to 70% and then shrinks back while tilting to 7 degrees, as two
        // consecutive steps.
        _anim_combinations.Add(new RT_UIAnimComb(_success ? E_FWSound.TitleSuccess : E_FWSound.TitleFail, (p) => {
            _title_rect_tf.localScale = Vector3.one * (1f + Easings.Interpolate(p, Easings.Functions.BackEaseInOut) * 0.7f);
        }, 0.5f, 0.2f));
        _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.None, (p) => {
            _title_rect_tf.localScale = Vector3.one * (1f + (1f - Easings.Interpolate(p, Easings.Functions.BackEaseInOut)) * 0.7f);
            _title_rect_tf.localEulerAngles = new Vector3(0f, 0f, 7f) * Easings.Interpolate(p, Easings.Functions.BackEaseInOut);
        }, 0.3f, 0.3f));
        
        if (_reward_func != null) {
            // The reward step overwrites label slot 2 each frame with _reward_func's text for the
            // current progress.
            _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.RewardCounter, (p) => {
                FinalWindowLabels[2].text = _reward_func(p);
            }, 0.2f, 1f, true));
        }

        _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.CarStateAppear, (p) => {
            _cstate_block_tf.localScale = Vector3.one * (1f + Easings.Interpolate(p, Easings.Functions.BackEaseInOut) * 0.2f);
        }, 0.1f, 0.2f, true));
        _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.CarStateCounter, (p) => {
            _fill_cstate_block(Easings.Interpolate(p, Easings.Functions.SineEaseIn));
        }, 0.1f, 0.4f));
        _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.None, (p) => {
            _cstate_block_tf.localScale = Vector3.one * (1f + (1f - Easings.Interpolate(p, Easings.Functions.BackEaseInOut)) * 0.2f);
        }, 0.1f, 0.2f));
        if (_granted_repair) {
            RectTransform _nr_tf = _cstate_texts[1].rectTransform;
            _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.NeedRepair, (p) => {
                _nr_tf.localScale = Vector3.one * (1f + Easings.Interpolate(p, Easings.Functions.BackEaseInOut) * 0.3f);
            }, 0f, 0.2f));
            _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.None, (p) => {
                _nr_tf.localScale = Vector3.one * (1f + (1f - Easings.Interpolate(p, Easings.Functions.BackEaseInOut)) * 0.3f);
            }, 0.1f, 0.2f));
        }
        int _coutput = 0;
        for (int i = 0; i < FinalWindowTasks.Length; i++) {
            // Tasks finished in this race are marked completed immediately, before any animation
            // runs, so the result holds even if the sequence is skipped. Each one gets a pop, a
            // plate refresh with the new state, and a shrink back to its original scale.
            if (_tasks[i].CompletedDuringThisRace && !_tasks[i].Completed) {
                RectTransform _task_tf = FinalWindowTasks[i];
                Vector3 _start_scale = _task_tf.localScale;
                _tasks[i].Completed = true;
                _tasks[i].CompletedDuringThisRace = false;
                DayTaskData _task_data = _tasks[i];
                _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.TaskSelect, (p) => {
                    _task_tf.localScale = _start_scale * (1f + Easings.Interpolate(p, Easings.Functions.BackEaseInOut) * 0.18f);
                }, 0f, 0.2f, _coutput++ == 0));
                _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.TaskChanged, (p) => {
                    _task_tf.FillTaskPlate(_task_data);
                }, 0.2f, 0f));
                _anim_combinations.Add(new RT_UIAnimComb(E_FWSound.None, (p) => {
                    _task_tf.localScale = _start_scale * (1f + (1f - Easings.Interpolate(p, Easings.Functions.BackEaseInOut)) * 0.18f);
                }, 0f, 0.2f));
            }
        }

        // The end handler plays the buttons sound and reveals the garage button; restart is shown
        // only when _enable_restart is true.
        StartCoroutine(PlanAnimCombination(_anim_combinations, () => {           
            RT_RaceSoundController.Instance.PlayFinalWindowSound(E_FWSound.ButtonsAppear);
            FinalWindow.Find("Objects").Find("GarageButton").gameObject.SetActive(true);
            FinalWindow.Find("Objects").Find("Restart").gameObject.SetActive(_enable_restart);
        }));
    }

    public void HideCarBlock() {
        CarBlockTF.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Lane -1 hides the notice and returns before touching the text; any other value must index
    /// one of the four lane positions.
    /// </summary>
    public void SetNextObjectInfo(int _line, String _distance) {
        NextObjectNotify.gameObject.SetActiveRecursively(_line != -1 ? true : false);
        if (_line != -1) {
            Vector3 _np = NextObjectNotify.localPosition;
            _np.x = NextObjectNotifyLinesPos[_line];
            NextObjectNotify.localPosition = _np;
        } else { 
            return;
        }
        NextObjectLabels[0].text = _distance;
    }

    public void ShowEnterExitTaskWindow(string _short_name, string _description, bool _enter, int _timer) {
        EnterExitTaskWindow.gameObject.SetActiveRecursively(true);
        EnterExitTaskWindow.Find("Title").gameObject.GetComponent<Text>().text = _short_name;
        EnterExitTaskWindow.Find("Description").gameObject.GetComponent<Text>().text = _description;
        EnterExitTaskWindow.Find("TimeTitle").gameObject.GetComponent<Text>().text = Localiz.Native(_enter ? "СТАРТ ЧЕРЕЗ:" : "ПРОДОЛЖЕНИЕ ГОНКИ ЧЕРЕЗ:");
        EnterExitTaskWindow.Find("TimeValue").gameObject.GetComponent<Text>().text = _timer.ToString();
    }

    public void HideEnterExitTaskWindow() {
        EnterExitTaskWindow.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Empty task or info arrays are replaced by two blanks, so the score and multiplier texts
    /// still land in their own slots. Together the inputs must supply at least nine strings, which
    /// are mapped in MRILockup order. A label whose string is null or empty is deactivated, and
    /// SetActive is called only when the state changes.
    /// </summary>
    public void UpdateMoneyRaceInformation(string[] _task_labels, string[] _task_info_labels, string[] _score_labels, string[] _multi_labels) {
        if (_task_labels.Length == 0) {
            _task_labels = new string[] { String.Empty, String.Empty };
        }
        if (_task_info_labels.Length == 0) {
            _task_info_labels = new string[] { String.Empty, String.Empty };
        }
        var _lines = new List<string>(_task_labels);
        _lines.AddRange(_task_info_labels);
        _lines.AddRange(_score_labels);
        _lines.AddRange(_multi_labels);
        
        for (int i = 0; i < MoneyRaceInformationLabels.Length; i++) {
            MoneyRaceInformationLabels[i].text = _lines[i];
            var _cac = MoneyRaceInformationLabels[i].gameObject.active;
            var _eac = !String.IsNullOrEmpty(_lines[i]);
            if (_eac != _cac) {
                MoneyRaceInformationLabels[i].gameObject.SetActive(_eac);
            }
        }
    }

    /// <summary>
    /// The same sprite goes to both the race panel and the boss-beaten window, so both show the
    /// same boss.
    /// </summary>
    public void InitializeNextBossInfo(Sprite _photo, string _name) {
        BossRacePhoto.sprite = _photo;
        BossBeatedScenePhoto.sprite = _photo;
        BossRaceInformationLabels[3].text = _name;
    }

    public void UpdateRankPosition(string _place, string _remain_to_next_boss) {
        BossRaceInformationLabels[0].text = _place;
        BossRaceInformationLabels[1].text = _remain_to_next_boss;
    }

    public void HideNextBossInfo() {
        BossRaceInformationPanel.gameObject.SetActiveRecursively(false);
    }

    public void VisiblePausePanel(bool _vis) {
        PauseMenu.gameObject.SetActiveRecursively(_vis);
    }

    public void DisableExitButtonInPauseMenu() {
        PauseMenu.Find("Objects").Find("GarageButton").gameObject.SetActive(false);
    }

    /// <summary>
    /// Releasing the left mouse button or a touch only matters while an animation sequence runs; it
    /// makes PlanAnimCombination fast-forward.
    /// </summary>
    public void Update() {
        if (Input.GetMouseButtonUp(0)) {
            if (AnimCombinationActive) {
                AnimCombSkipState = true;
            }
        }
    }

    public void RedirectToPP() {
        Application.OpenURL("http://www.studio.example/privacy-policy/games/rd");
    }
}
