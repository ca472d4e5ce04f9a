/*
 * Central menu UI controller, reached through the static Instance that Awake sets. Init must run
 * before any other call: it links GameController parts, registers each RT_UIBaseScreen component
 * on this object by its ScreenID, and initialises the mechanic, top-panel and day-task UIs found
 * beside it. OpenScreen swaps screens and tracks one current screen, whose parent drives the back
 * button. Modal windows are toggled with SetActiveRecursively and keep one pending callback each.
 * Update runs the countdown before the rate window opens the store.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RT_UIController : MonoBehaviour {
	private static RT_UIController instance = null;
    [HideInInspector]public GameController        GC;
    [HideInInspector]public LoadCarsMMController  CC;
    [HideInInspector]public RT_CameraController   CameraControl;


	public  static RT_UIController      Instance    { get { return instance;} }
    
    public GameObject FullLoadingWindow;

    public GameObject InformationWindowGO;
    public GameObject NotificationWindowGO;
    public GameObject ConfirmationWindowGO;
    public GameObject MoneyGoldWindowGO;

    public GameObject ReturnBackButtonGO;
    public GameObject UniqueOfferNotificationGO;
    public GameObject LoadingInternetWindowGO;

    public GameObject BigNeedInternetWindowGO;
    public GameObject BigNeedInternetWindowButtonGO;
    public Text[] BigNeedInternetWindowLabels;

    public Transform IsntEnoughWindowTF;

    /// <summary>
    /// Filled once in Init with the message text, the confirm label and the cancel label, in that
    /// order.
    /// </summary>
    Text[] ConfirmationWindowLabels;

    public Text UserMoneyValueLabel;
    public Text UserGoldValueLabel;

    public  GameObject VKWindowGO;
    public  GameObject RateWindowGO;
    public  GameObject RateWindowRateButtonsParentGO;
    public  GameObject RateWindowCloseButtonGO;

    public Text RateWindowTitle;
    public Text RateWindowText;
    public Text RateWindowCloseButtonText;

    /// <summary>
    /// True while either the rate window or the VK window is active.
    /// </summary>
    public bool isBonusWindowActive(){
        return ( (RateWindowGO.active) || (VKWindowGO.active));
    }


    bool                                VKWindowOpened;
    /// <summary>
    /// RateWindowSuccessRate is set by RateHandler and reported to GC when the rate window closes.
    /// </summary>
    bool                                RateWindowOpened,RateWindowSuccessRate;
    /// <summary>
    /// Seconds left before the store redirect; Update acts only while this is above zero.
    /// </summary>
    float                               RateWindowRedirectTimer;

    [HideInInspector]public ChooseMechanicWindowUI  MechWindowUI;
    [HideInInspector]public TopPanelMechanicUI      MechTopPanelUI;
    
    [HideInInspector]public DayTasksUIController    DayTaskUI;
    [HideInInspector]public StoryTaskUIController    StoryTaskUI;
    
    EUIScreen CurrentScreen;

    /// <summary>
    /// One screen component per EUIScreen, filled in Init.
    /// </summary>
    Dictionary<EUIScreen, RT_UIBaseScreen> ScreensInstances;

    /// <summary>
    /// These callbacks run when the information and notification windows close, and are then
    /// cleared.
    /// </summary>
    Action _CloseInformationWindowHandler;
    Action CloseNotificationWindowHandler;
    /// <summary>
    /// Receives the chosen currency variant from MoneyGoldWindowPublicHandler.
    /// </summary>
    Action<int> MoneyGoldWindowHandler;


    void Awake(){
        instance                = this;
    }

    public void Init(GameController _gc){
        GC                      = _gc;
        CC                      = GC.CarsLoader;
        CameraControl           = gameObject.GetComponent<RT_CameraController>();
        
        ScreensInstances = new Dictionary<EUIScreen, RT_UIBaseScreen>();
        HelpUI.Init();

        // Dictionary.Add throws if two screen components share a ScreenID.
        foreach(var screen in gameObject.GetComponents<RT_UIBaseScreen>()){
            ScreensInstances.Add(screen.ScreenID, screen);
        }

        MechWindowUI = gameObject.GetComponent<ChooseMechanicWindowUI>();
        MechWindowUI.Init(GC);

        MechTopPanelUI = gameObject.GetComponent<TopPanelMechanicUI>();
        MechTopPanelUI.Init(GC);

        DayTaskUI = gameObject.GetComponent<DayTasksUIController>();
        DayTaskUI.Init();

        StoryTaskUI = gameObject.GetComponent<StoryTaskUIController>();

        // DayTasksController must already exist, because its Instance is used here to register the
        // day-task UI.
        DayTasksController.Instance.RegisterUIController(DayTaskUI);


        Transform _confirm_wind = ConfirmationWindowGO.transform.Find("Window");
        ConfirmationWindowLabels = new Text[] {_confirm_wind.Find("Text").gameObject.GetComponent<Text>(), 
                                               _confirm_wind.Find("ConfirmButton").Find("Text").gameObject.GetComponent<Text>(),
                                               _confirm_wind.Find("CancelButton").Find("Text").gameObject.GetComponent<Text>() };
    }

    public void OpenScreen(EUIScreen _screen){
        // The current screen closes before the new one opens. The back button shows only when the
        // new screen has a parent.
        if(CurrentScreen != EUIScreen.None) ScreensInstances[CurrentScreen].Close();

        CurrentScreen = _screen;
        ScreensInstances[_screen].Open();
        ReturnBackButtonGO.SetActive(ScreensInstances[_screen].ParentScreen != EUIScreen.None);
    }

    public bool IsAvailableToReturn(){
        return (ScreensInstances[CurrentScreen].ParentScreen != EUIScreen.None);
    }

    public void ReturnBackButtonHandler(){
        if(TutorC.IsActive()) return;
        // Blocked while the tutorial runs. Otherwise the parent screen opens and then a menu ad is
        // requested.
        OpenScreen(ScreensInstances[CurrentScreen].ParentScreen);
        GC.ExControl.AdControl.ShowMenuAd();
    }

    public void TopPanelGarageHandler(){
        if(TutorC.IsActive()) return;
        // Leaving visual tuning through the top panel also requests a menu ad.
        if(CurrentScreen == EUIScreen.VisualTuning) {
            GC.ExControl.AdControl.ShowMenuAd();
        }
        OpenScreen(EUIScreen.Garage);
    }

    public void TopPanelRaceHandler(){
        if(TutorC.IsActive()) return;
        if(CurrentScreen == EUIScreen.VisualTuning) {
            GC.ExControl.AdControl.ShowMenuAd();
        }
        // The race-type screen opens only from the success callback of the internet check. No
        // failure callback is passed, so on failure nothing opens.
        GC.EventControl.CheckInternetWrapper(string.Empty, 
            delegate{
                OpenScreen(EUIScreen.ChooseRaceType);
            },
            null
        );
    }

    public void UpdateMoneyAndGoldValues(string _money, string _gold){
        UserMoneyValueLabel.text = _money;
        UserGoldValueLabel.text = _gold;
    }

    public EUIScreen GetCurrentScreenType(){ return CurrentScreen; }


    public void ShowUOfferNotification(){
        // Shown only while RT_OffersController reports an available offer.
        if(RT_OffersController.Instance.isOfferAvailable())UniqueOfferNotificationGO.SetActive(true);
    }

    public void HideUOfferNotification() {
        UniqueOfferNotificationGO.SetActive(false);
    }

    public void UpdateUOfferNotification(string _timer) {
        HelpUI.ChildTxt(UniqueOfferNotificationGO.transform, "Text").text = _timer;
    }

    public void UpdateCurrentScreen(){
        // Calls Open again on the current screen without closing it first.
        ScreensInstances[CurrentScreen].Open();
    }

    public void VisibleInternetLoadingWindow(bool _vis){
        LoadingInternetWindowGO.SetActiveRecursively(_vis);
    }

    public void ShowBigInternetWindow(){
        BigNeedInternetWindowGO.SetActiveRecursively(true);
        BigNeedInternetWindowLabels[0].text = Localiz.Dict["BigInternetWindowTitle"];
        BigNeedInternetWindowLabels[1].text = Localiz.Dict["BigInternetWindowNotice"];
        BigNeedInternetWindowLabels[2].text = Localiz.Dict["BigInternetWindowButton"];
    }

    public void UpdateBigInternetWindow(){
        // The retry button is hidden during the check. Success closes the window, and failure
        // shows the button again for another try.
        BigNeedInternetWindowButtonGO.SetActiveRecursively(false);
        GC.EventControl.CheckInternetWrapper(string.Empty,
            delegate{
                CloseBigInternetWindow();
            },
            delegate{
                BigNeedInternetWindowButtonGO.SetActiveRecursively(true);
            }
        );
    }

    public void CloseBigInternetWindow(){
        BigNeedInternetWindowGO.SetActiveRecursively(false);
    }

    public void OpenInformationWindow(string _text, bool _forced = false, Action _act = null){
        InformationWindowGO.SetActiveRecursively(true);
        InformationWindowGO.transform.Find("Window").Find("PressToContinueText").gameObject.GetComponent<Text>().text = Localiz.Native("нажми для продолжения");
        // Unless _forced is true, _text is a key that is looked up in Localiz.Dict.
        InformationWindowGO.transform.Find("Window").Find("Text").gameObject.GetComponent<Text>().text = _forced ? _text : Localiz.Dict[_text];
        // A new call replaces any pending callback without running it.
        _CloseInformationWindowHandler = _act;
    }

    public void CloseInformationWindowHandler(){
        InformationWindowGO.SetActiveRecursively(false);
        // The callback runs after the window is hidden and is then cleared, so it fires once.
        if(_CloseInformationWindowHandler != null) _CloseInformationWindowHandler();
        _CloseInformationWindowHandler = null;
    }

    public void OpenNotificationWindow(string _text, Action _close_handler = null){
        // Other modal windows are hidden first, and their pending callbacks are not run.
        CloseWindows();
        NotificationWindowGO.SetActiveRecursively(true);
        Transform _tf = NotificationWindowGO.transform.Find("Window");
        _tf.Find("Text").GetComponent<Text>().text = _text;
        _tf.Find("Button").Find("Text").GetComponent<Text>().text = Localiz.Native("ПРИНЯТО!");
        CloseNotificationWindowHandler = _close_handler;
    }

    public void CloseNotificationWindow(){
        NotificationWindowGO.SetActiveRecursively(false);
        if (CloseNotificationWindowHandler != null) {
            CloseNotificationWindowHandler();
            CloseNotificationWindowHandler = null;
        }
    }

    public void OpenIsntEnoughMoneyWindow(){
        IsntEnoughWindowTF.gameObject.SetActiveRecursively(true);
        Transform _tf = IsntEnoughWindowTF.Find("Window");
        HelpUI.ChildTxt(_tf, "Text").text = Localiz.Native("У тебя недостаточно средств для выполнения этого действия.");
        HelpUI.ChildTxt(_tf.Find("ConfirmButton"), "Text").text = Localiz.Native("ПЕРЕЙТИ В МАГАЗИН");
        HelpUI.ChildTxt(_tf.Find("CancelButton"), "Text").text = Localiz.Native("ЗАКРЫТЬ");
    }

    public void IsntEnoughMoneyWindowHandler(int _id){
        IsntEnoughWindowTF.gameObject.SetActiveRecursively(false);
        // Variant 0 is the confirm button and leads to the shop; any other value only closes the
        // window.
        if(_id == 0) OpenScreen(EUIScreen.Shop);
    }

    public void OpenMoneyGoldWindow(string _text, float _money, float _gold, Action<int> _act){
        MoneyGoldWindowHandler = _act;
        CloseWindows();
        MoneyGoldWindowGO.SetActiveRecursively(true);
        Transform _tf = MoneyGoldWindowGO.transform.Find("Window");
        HelpUI.ChildTxt(_tf, "Text").text = _text;
        HelpUI.ChildRTF(_tf, "MoneyButton").Find("Text").GetComponent<Text>().text = Localiz.Money(_money);
        HelpUI.ChildRTF(_tf, "GoldButton").Find("Text").GetComponent<Text>().text = Localiz.Gold(_gold);
        HelpUI.ChildRTF(_tf, "CancelButton").Find("Text").GetComponent<Text>().text = Localiz.Native("ОТМЕНА");
    }

    public void MoneyGoldWindowPublicHandler(int _variant){
        if(TutorC.IsActive()){
            // During the tutorial, only the first currency choice at step S4_ChooseCurrency is
            // accepted: it advances the tutorial and calls the handler with 0. Every other press
            // is ignored.
            if(TutorC.IsATStep(TStepE.S4_ChooseCurrency) && _variant == 0){
                TutorC.OpenStep(TStepE.S4_OpenStoryTasks);
                MoneyGoldWindowHandler(0);
            }
        }
        else{
            if(MoneyGoldWindowHandler != null) MoneyGoldWindowHandler(_variant);
        }
    }

    public void CloseMoneyGoldWindow(){
        MoneyGoldWindowGO.SetActiveRecursively(false);
    }

    public void OpenConfirmationWindow(string _title, string _text,  float _param = 0, bool _gold = false, bool _localized = true, string _buttons = "CW_WindowDefaultButtons"){
        CloseWindows();
        ConfirmationWindowGO.SetActiveRecursively(true);
        string _text_full = _localized ? Localiz.Dict[_text] : _text;
        // A nonzero _param fills the {0} slot as gold or money, so the text must hold that slot.
        // With 0 the text is shown as it is.
        if(_param != 0) _text_full = string.Format(_text_full, _gold ? Localiz.Gold(_param) : Localiz.Money(_param));
        ConfirmationWindowLabels[0].text = _text_full;
        // The buttons entry in Localiz.Structs supplies the confirm label first and the cancel
        // label second.
        ConfirmationWindowLabels[1].text = Localiz.Structs[_buttons][0];
        ConfirmationWindowLabels[2].text = Localiz.Structs[_buttons][1];
    }

    public void VisibleFullLoadingWindow(bool _vis) {
        if (_vis) {
            // The int overload excludes the upper bound, so one of backgrounds 1 to 8 is picked.
            // The sprite is kept in MiddleSceneData for later use.
            Sprite bg = Resources.Load<Sprite>("LoadingBackgrounds/"  + UnityEngine.Random.RandomRange(1, 9));
            FullLoadingWindow.transform.Find("Background").GetComponent<Image>().sprite = bg;
            MiddleSceneData.LoadBackground = bg;

            string[] advices = Localiz.Structs["Advices"];
            int _advice_num = UnityEngine.Random.RandomRange(0, advices.Length);
            // This is the same re-draw as in HelpUI.ShowLoadingScreen, so advice 0 is favoured and
            // the list must not be empty.
            if(_advice_num != 0) _advice_num = UnityEngine.Random.RandomRange(0, advices.Length);
            MiddleSceneData.Advice = Localiz.Native("СОВЕТ: ") + advices[_advice_num];
            FullLoadingWindow.transform.Find("AdviceLabel").GetComponent<Text>().text = MiddleSceneData.Advice;
        }
        FullLoadingWindow.SetActiveRecursively(_vis);
    }

    public void OpenRateWindow(){
        RateWindowOpened = true;
        RateWindowTitle.text = Localiz.Native("ОЦЕНИ ИГРУ");
        RateWindowText.text = Localiz.Native("Как ты оцениваешь игру? Нам очень важно твоё мнение!");
        RateWindowCloseButtonText.text = Localiz.Native("ЗАКРЫТЬ");
        RateWindowGO.SetActiveRecursively(true);	
    }

	public void CloseRateWindow(){
		RateWindowOpened = false;
        // GC learns whether a mark was given before the window hides.
        if(RateWindowSuccessRate){
            GC.RateWindowHandler(true);
        }
        else{
            GC.RateWindowHandler(false);
        }
        RateWindowGO.SetActiveRecursively(false);
	}

	public void OpenVKWindow(){
        VKWindowOpened = true;

        Transform _tf = VKWindowGO.transform.Find("Window");
        HelpUI.ChildTxt(_tf, "Title").text = Localiz.Native("ПРИСОЕДИНЯЙСЯ К ГРУППЕ");
        HelpUI.ChildTxt(_tf, "Text").text = Localiz.Native("Нравится игра? Вступи в нашу группу ВКонтакте и будь в курсе всех новостей и лайфхаков по прохождению игры! Мы ещё и награду даём за это ;)");
        HelpUI.ChildTxt(_tf.Find("ConfirmButton"), "Text").text = Localiz.Native("ВСТУПИТЬ");
        HelpUI.ChildTxt(_tf.Find("CancelButton"), "Text").text = Localiz.Native("ПОЗЖЕ");
        HelpUI.ChildTxt(_tf, "RewardTitle").text = Localiz.Native("ТЫ ПОЛУЧИШЬ");
        HelpUI.ChildTxt(_tf, "RewardValue").text = Localiz.Gold(BalanceDB.GetRewardForVKJoining());

        VKWindowGO.SetActiveRecursively(true);	
    }

    public void RedirectVKWindow(){
        // GC receives true here and then false from CloseVKWindow, before the redirect starts.
        GC.VKWindowHandler(true);
        CloseVKWindow();
        GC.EventControl.RedirectToVK();
    }

	public void CloseVKWindow(){
        VKWindowOpened = false;
        GC.VKWindowHandler(false);
        VKWindowGO.SetActiveRecursively(false);
    }

	public void RateHandler(int _mark){
        RateWindowSuccessRate = true;
        RateWindowRateButtonsParentGO.SetActiveRecursively(false);
        // Marks 4 and 5 start a five-second countdown to the store and hide the close button.
        // Lower marks show thanks and close the window at once.
        if((_mark == 4)||(_mark ==5)){      // redirect
            RateWindowRedirectTimer = 5;
            RateWindowCloseButtonGO.SetActiveRecursively(false);
        }
        else{       // dont redirect
            RateWindowText.text = Localiz.Dict["RateWindowThanksTextButton"];
            CloseRateWindow();
        }
	}

    public void Update(){
        if (RateWindowRedirectTimer > 0) {
            // The text changes only when the whole-second count drops. Starting from 5, the first
            // frame shows 4, then 3, 2 and 1 follow, and the store opens when the count reaches 0,
            // about four seconds after the mark.
            int _seconds_before = Mathf.FloorToInt(RateWindowRedirectTimer);
            RateWindowRedirectTimer -= Time.deltaTime;
            int _seconds_left = Mathf.FloorToInt(RateWindowRedirectTimer);
            if (_seconds_before != _seconds_left) {
                if (_seconds_left != 0) {
                    RateWindowText.text = string.Format(Localiz.Dict["RateWindowRedirectText"], _seconds_left);
                }
                else {
                    Application.OpenURL("market://details?id=YOUR_APP_ID");
                    // Zeroing the timer stops further countdown work before the window closes.
                    RateWindowRedirectTimer = 0;
                    CloseRateWindow();
                }       
            }
        }
    }

    public void RedirectToRussianDriver(){
        Application.OpenURL("market://details?id=YOUR_OTHER_APP_ID");
    }

    public void CloseConfirmationWindow(){
        ConfirmationWindowGO.SetActiveRecursively(false);
    }

    public void CloseWindows(){
        // Only these three windows are hidden, and their stored callbacks are not run. The
        // money-gold, rate, VK and internet windows stay as they are.
        InformationWindowGO.SetActiveRecursively(false);
        ConfirmationWindowGO.SetActiveRecursively(false);
        NotificationWindowGO.SetActiveRecursively(false);
    }

}
