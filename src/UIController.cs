/*
 * Drives what the garage menu shows: panels, buttons, dialogs and car details per menu mode, plus
 * the paint, upgrade and companion panels, rating and social-page prompts, loading screens and
 * privacy consent. Init must run first, since most methods read the GameController it stores.
 * Opening a panel hides the menu and records in ReturnButtonLink which panel the return arrow must
 * close, and ReturnButtonHandler uses that link to undo it. The rating and social windows set
 * flags read by isRateWindowActive, and Update runs the countdown before the store redirect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIController : MonoBehaviour 
{
   private GameController GameControl;

   public UISystemLabels StaticLabels;
   public UIUpgradePanelController UpgradePanelControl;
   public UIPaintPanelController PaintPanelControl;
   public UIGirlsPanelController GirlsPanelControl;

   public GameObject[] Arrows;

   public Text PlayerRP;
   public Text PlayerMoney;
   public Text PlayerLevel;
   public Text Price;

   public Image[] ParamsLines;

   public GameObject RightTopPanel;

   public GameObject VKWindowGO;

   public GameObject MenuParent;
   public GameObject MenuShopParent;
   public GameObject MenuGarageParent;

   public GameObject SellButtonGO;
   public GameObject TradeInButtonGO;
   public RectTransform BuyButtonTF;

   public GameObject ReturnArrowGO;


   public OrbitalMouseCamera OrbitalCameraComp;
   public GameObject PaintCameraPosition;

   public GameObject RateWindowGO;

   public GameObject RateWindowRateButtonsParentGO;

   public GameObject RateWindowCloseButtonGO;

   public Text RateWindowTitle;
   public Text RateWindowText;
   public Text RateWindowCloseButtonText;

   bool VKWindowOpened;
   bool RateWindowOpened;
   bool RateWindowSuccessRate;
   /// <summary>
   /// Seconds left before the store redirect; zero or less means no countdown is running.
   /// </summary>
   float RateWindowRedirectTimer;

   public Text PaintPriceLabel;

   public GameObject SmallLoadingWindow;
   public GameObject FullLoadingWindow;

   public GameObject InformationWindow;
   public Text IW_Title;
   public Text IW_Text;

   public GameObject ConfirmationWindow;
   public Text CW_Title;
   public Text CW_Text;

   /// <summary>
   /// False after InitCurrentGirl got null, which turns VisibleCurrentGirl into a no-op.
   /// </summary>
   public bool GirlsExist;
   public GameObject CurrentGirlGO;
   public Text CurrentGirlName;
   public Text CurrentGirlBonus;
   public Image CurrentGirlSprite;
   public GameObject NewGirlIcon;

   public Text CarNameLabel;
   public Text CarCharacteristicsLabel;

   public Text[] CW_ButtonsLabels;

   public bool OpenedPaintPanelState;

   /// <summary>
   /// Which panel the return arrow must close; reset to None by ReturnButtonHandler.
   /// </summary>
   [HideInInspector]
   public ReturnFrom ReturnButtonLink;

   public GameObject BigNeedInternetWindowGO;
   public GameObject BigNeedInternetWindowButtonGO;
   public Text[] BigNeedInternetWindowLabels;

   public GameObject ChangeGraphicSettingsButtonGO;
   public GameObject ChangeControlSettingsButtonGO;

   public GameObject ShopButtonGO;
   public GameObject VKButtonGO;

   public GameObject PP_WindowGO;

   public void Init(GameController _game_c)
   {
      GameControl = _game_c;
      StaticLabels.Init();

      VisibleReturnBackButton(false);
      GirlsPanelControl.Init(GameControl);

      // A stored 0, which is also the default when nothing was saved, means no consent yet;
      // AcceptPrivacyPolicy stores 1, so the window stays closed on later starts.
      if (ObscuredPrefs.GetInt("AcceptPrivacyPolicy", 0) == 0)
      {
          VisiblePPWindow(true);
      }
   }

   public void VisibleChangeGraphicSettingsButton(bool _vis)
   {
      ChangeGraphicSettingsButtonGO.SetActiveRecursively(_vis);
   }

   public void VisibleChangeControlSettingsButton(bool _vis)
   {
      ChangeControlSettingsButtonGO.SetActiveRecursively(_vis);
   }

   public void VisibleShopButton(bool _vis)
   {
      ShopButtonGO.SetActiveRecursively(_vis);
   }

   public void ShowBigInternetWindow()
   {
       BigNeedInternetWindowGO.SetActiveRecursively(true);
       BigNeedInternetWindowLabels[0].text = Localiz.Dict["BigInternetWindowTitle"];
       BigNeedInternetWindowLabels[1].text = Localiz.Dict["BigInternetWindowNotice"];
       BigNeedInternetWindowLabels[2].text = Localiz.Dict["BigInternetWindowButton"];
   }

   /// <summary>
   /// Retry for the big no-internet window: the button is hidden while the check runs, success
   /// closes the window and failure shows the button again. Since a failure action is passed, the
   /// wrapper does not run its own default failure path.
   /// </summary>
   public void UpdateBigInternetWindow()
   {
       BigNeedInternetWindowButtonGO.SetActiveRecursively(false);
       GameControl.EventControl.CheckInternetWrapper(string.Empty,
               () =>
               {
                   CloseBigInternetWindow();
               },
               () =>
               {
                   BigNeedInternetWindowButtonGO.SetActiveRecursively(true);
               });
   }

   public void CloseBigInternetWindow()
   {
       BigNeedInternetWindowGO.SetActiveRecursively(false);
   }

   /// <summary>
   /// Either branch hides the arrow, but the call below shows it again, so it ends up visible for
   /// every state, None included; only the stored link differs.
   /// </summary>
   public void SetReturnButtonState(ReturnFrom _state)
   {
      if (_state == ReturnFrom.None)
      {
          ReturnArrowGO.SetActiveRecursively(false);
      }
      else
      {
         ReturnArrowGO.SetActiveRecursively(false);
      }

      VisibleReturnBackButton(true);

      ReturnButtonLink = _state;

   }

   /// <summary>
   /// Unlike VisibleCarInfo, this also toggles the price holder, which is the price text's parent
   /// object.
   /// </summary>
   public void VisibleCurrentCarInfo(bool _vis)
   {
      Price.rectTransform.parent.gameObject.SetActiveRecursively(_vis);
      CarNameLabel.gameObject.SetActive(_vis);
      CarCharacteristicsLabel.gameObject.SetActive(_vis);
   }

   public void ReturnButtonHandler()
   {
      GarageSoundController.Instance.PlayUIClick();



      // Garage mode is restored first; the branches then close the panel the link names, and the
      // paint branch re-enables the orbit camera that OpenPaintPanel disabled. Settings and shop
      // links need only this menu reset.
      SetMenuMode(MenuMode.Garage);

      if (ReturnButtonLink == ReturnFrom.Paint)
      {
         PaintPanelControl.ClosePanel();
         OrbitalCameraComp.enabled = true;
      }
      else if (ReturnButtonLink == ReturnFrom.Upgrade)
      {
         UpgradePanelControl.ClosePanel();
      }
      else if (ReturnButtonLink == ReturnFrom.Girls)
      {
         GirlsPanelControl.ClosePanel();
      }

      ReturnButtonLink = ReturnFrom.None;

      VisibleCarInfo(true);

      VisibleReturnBackButton(false);

   }

   public void InitCurrentGirl(GirlInfo _info)
   {
      // Null means no companion: the widget is hidden and GirlsExist stays cleared until a
      // non-null info arrives.
      if (_info == null)
      {
         CurrentGirlGO.SetActiveRecursively(false);
         GirlsExist = false;
         return;
      }

      GirlsExist = true;
      string _name = _info.ID_Name;

      CurrentGirlSprite.sprite = Resources.Load(_name, typeof(Sprite)) as Sprite;
      CurrentGirlName.text = Localiz.GetGirlName(_name);
      CurrentGirlBonus.text = Localiz.GetGirlBonus(_info);
   }

   public void VisibleCurrentGirl(bool _vis)
   {
      if (!GirlsExist)
         return;
      CurrentGirlGO.SetActiveRecursively(_vis);
      // The new-companion badge follows Data.NewGirlAvailable, which OpenGirlsWindow clears.
      if (_vis)
         NewGirlIcon.SetActive(GameControl.Data.NewGirlAvailable);
   }

   public void PrepareUIToStoryScene()
   {
      SetMenuMode(MenuMode.None);
   }

   public void CloseStorySceneHandler()
   {
      SetMenuMode(MenuMode.Garage);
   }

   /// <summary>
   /// None hides the whole menu, while Shop and Garage each show only their own subtree; the price
   /// holder shows only in Shop, and the settings, shop and social buttons show in any mode but
   /// None.
   /// </summary>
   public void SetMenuMode(MenuMode _mode)
   {
      MenuParent.SetActiveRecursively(_mode != MenuMode.None);
      MenuShopParent.SetActiveRecursively(_mode == MenuMode.Shop);
      MenuGarageParent.SetActiveRecursively(_mode == MenuMode.Garage);

      Price.rectTransform.parent.gameObject.SetActiveRecursively(_mode == MenuMode.Shop);
      VisibleCurrentGirl(_mode != MenuMode.None);

      // The owned-car count drives two buttons: with 3 cars Garage shows Sell; with 1 car Garage
      // hides Sell and Shop shows Trade-in instead.
      int _buyed_cars_count = GameControl.Data.BuyedCars.Count;

      if (_mode == MenuMode.Garage)
      {
         SellButtonGO.SetActiveRecursively(_buyed_cars_count > 1);

      }
      else
         SellButtonGO.SetActiveRecursively(false);

      if (_mode == MenuMode.Shop)
      {
          bool _one_car = _buyed_cars_count == 1;
          TradeInButtonGO.SetActiveRecursively(_one_car);
          // The buy button moves to one of two fixed x positions depending on whether Trade-in is
          // shown, keeping y and z; outside Shop neither is touched.
          Vector3 _new_buy_button_pos = BuyButtonTF.localPosition;
          if (_one_car)
              _new_buy_button_pos.x = -144.7f;
          else
              _new_buy_button_pos.x = -83.9f;
          BuyButtonTF.localPosition = _new_buy_button_pos;
      }

      VisibleChangeGraphicSettingsButton(_mode != MenuMode.None);
      VisibleChangeControlSettingsButton(_mode != MenuMode.None);
      VisibleShopButton(_mode != MenuMode.None);

      VKButtonGO.SetActiveRecursively(_mode != MenuMode.None);
   }

   public void SetCarPrice(float _price)
   {
      Price.rectTransform.parent.gameObject.SetActiveRecursively(true);
      Price.text = Localiz.Money(_price);
      SetMenuMode(MenuMode.Shop);
   }

   public void VisibleReturnBackButton(bool _vis)
   {
      ReturnArrowGO.SetActiveRecursively(_vis);
   }

   public void SetCarUpdradedLevel()
   {
      Price.rectTransform.parent.gameObject.SetActiveRecursively(false);
      SetMenuMode(MenuMode.Garage);
   }

   public void SetCarClass(CarClassEnum _class)
   {
   }

   /// <summary>
   /// Index 0 is the left arrow and 1 the right; only their Image components are toggled, so the
   /// arrow objects stay active.
   /// </summary>
   public void UpdateArrow(bool _left, bool _right)
   {
      Arrows[0].GetComponent<Image>().enabled = _left;
      Arrows[1].GetComponent<Image>().enabled = _right;
   }

   public void VisibleCarInfo(bool _visible)
   {
      CarNameLabel.gameObject.SetActive(_visible);
      CarCharacteristicsLabel.gameObject.SetActive(_visible);
   }

   /// <summary>
   /// Needs at least three characteristics; the first three fill {0}–{2} of the localized CarInfo
   /// format.
   /// </summary>
   public void UpdateCarInfo(string _name, int[] _characteristics)
   {
      CarNameLabel.text = _name.ToUpper();
      CarCharacteristicsLabel.text = string.Format(Localiz.Dict["CarInfo"], 
                                                   _characteristics[0],
                                                   _characteristics[1],
                                                   _characteristics[2]);
   }

   public void SetPlayerInfo(string _money, string _rp, string _level)
   {
      PlayerMoney.text = _money;
      PlayerRP.text = _rp;
      PlayerLevel.text = _level;
   }

   public void SetPlayerCarsCount(int _cars_count)
   {
   }

   /// <summary>
   /// Closes any open dialog first, so only one shows at a time. The title is always a dictionary
   /// key; _text is a key only when _localized is true. A nonzero _param is formatted as money into
   /// {0}, e.g. 1500 becomes Localiz.Money(1500), while 0 leaves the text untouched. _buttons names
   /// a localized pair whose entries 0 and 1 label the two buttons.
   /// </summary>
   public void OpenConfirmationWindow(string _title,
                                      string _text,
                                      float _param = 0.0f,
                                      bool _localized = true,
                                      string _buttons = "CW_WindowDefaultButtons")
   {
      CloseWindows();
      ConfirmationWindow.SetActiveRecursively(true);

      string _window_text = _localized ? Localiz.Dict[_text] : _text;

      if (_param != 0)
          _window_text = string.Format(_window_text, Localiz.Money(_param));

      CW_Title.text = Localiz.Dict[_title];
      CW_Text.text = _window_text;

      CW_ButtonsLabels[0].text = Localiz.Structs[_buttons][0];
      CW_ButtonsLabels[1].text = Localiz.Structs[_buttons][1];
   }

   public void CloseWindows()
   {
      InformationWindow.SetActiveRecursively(false);
      ConfirmationWindow.SetActiveRecursively(false);
   }

   /// <summary>
   /// With _forced true, title and text are shown as given instead of being looked up as keys.
   /// </summary>
   public void OpenInformationWindow(string _title, string _text, bool _forced = false)
   {
      CloseWindows();

      InformationWindow.SetActiveRecursively(true);

      IW_Title.text = _forced ? _title : Localiz.Dict[_title];
      IW_Text.text = _forced ? _text : Localiz.Dict[_text];
   }

   public void OpenPaintPanel(float _price)
   {
      GarageSoundController.Instance.PlayUIClick();
      SetMenuMode(MenuMode.None);
      PaintPanelControl.OpenAndBuildPanel();
      SetReturnButtonState(ReturnFrom.Paint);
      PaintPriceLabel.text = Localiz.Money(_price);
      // Orbiting stays off while painting, and the camera takes PaintCameraPosition's position and
      // angles; ReturnButtonHandler turns orbiting back on.
      OrbitalCameraComp.enabled = false;
      OrbitalCameraComp.transform.position = PaintCameraPosition.transform.position;
      OrbitalCameraComp.transform.eulerAngles = PaintCameraPosition.transform.eulerAngles;

      VisibleCarInfo(false);
   }

   /// <summary>
   /// Records the return link and hides the menu and car labels; the control-settings and shop
   /// openers below do the same with their own link.
   /// </summary>
   public void OpenGraphicSettingsWindow()
   {
      GarageSoundController.Instance.PlayUIClick();
      SetReturnButtonState(ReturnFrom.GraphicSettings);

      SetMenuMode(MenuMode.None);
      VisibleCarInfo(false);
   }

   public void OpenControlSettingsWindow()
   {
      GarageSoundController.Instance.PlayUIClick();
      SetReturnButtonState(ReturnFrom.ControlSettings);

      SetMenuMode(MenuMode.None);
      VisibleCarInfo(false);
   }

   public void OpenShopWindow()
   {
      GarageSoundController.Instance.PlayUIClick();
      SetReturnButtonState(ReturnFrom.Shop);

      SetMenuMode(MenuMode.None);
      VisibleCarInfo(false);
   }

   public void OpenGirlsWindow()
   {
      GarageSoundController.Instance.PlayUIClick();
      SetReturnButtonState(ReturnFrom.Girls);
      SetMenuMode(MenuMode.None);

      // The panel is built for the current level and selected companion, and the badge flag is
      // cleared only after the panel is built.
      GirlsPanelControl.OpenAndBuildPanel(GameControl.CurrentUserLevel, GameControl.Data.CurrentGirlID);
      GameControl.Data.NewGirlAvailable = false;

      VisibleCarInfo(false);
   }

   public void OpenUpgradePanel()
   {
      GarageSoundController.Instance.PlayUIClick();
      SetMenuMode(MenuMode.None);
      UpgradePanelControl.OpenAndBuildPanel();
      SetReturnButtonState(ReturnFrom.Upgrade);
   }

   /// <summary>
   /// Showing races hides the menu, the top-right panel and the car labels; hiding them refreshes
   /// the car UI and returns to Garage mode.
   /// </summary>
   public void VisibleRacesPanel(bool _visible)
   {
      SetMenuMode(MenuMode.None);
      RightTopPanel.SetActiveRecursively(!_visible);

      if (!_visible)
      {
         GameControl.CarsLoader.UpdateCarUI();
         SetMenuMode(MenuMode.Garage);
      }

      VisibleCarInfo(!_visible);
   }

   public void VisibleSmallLoadingWindow(bool _vis)
   {
      SmallLoadingWindow.SetActiveRecursively(_vis);
   }

   public void VisibleFullLoadingWindow(bool _vis)
   {
      if (_vis)
      {
         // The int overload excludes the upper bound, so one of the backgrounds named 1 to 8 is
         // loaded.
         Sprite _loadbg = Resources.Load("LoadingBackgrounds/" + UnityEngine.Random.RandomRange(1, 9).ToString(), typeof(Sprite)) as Sprite;
         // The children are found by the names Background and AdviceLabel, so renaming them in the
         // scene breaks this lookup.
         FullLoadingWindow.transform.Find("Background").GetComponent<Image>().sprite = _loadbg;
         MiddleSceneData.LoadBackground = _loadbg;

         string[] _advices = Localiz.Structs["Advices"];
         int _index = UnityEngine.Random.RandomRange(0, _advices.Length);

         // A first draw of 0 is kept and any other draw is redrawn, so the first advice is
         // favoured: with 10 entries its chance is 0.1 + 0.9 × 0.1 = 0.19.
         if (_index != 0)
         {
             _index = UnityEngine.Random.RandomRange(0, _advices.Length);
         }

         MiddleSceneData.Advice = "СОВЕТ: " + _advices[_index];
         FullLoadingWindow.transform.Find("AdviceLabel").GetComponent<Text>().text = MiddleSceneData.Advice;
      }
      FullLoadingWindow.SetActiveRecursively(_vis);
   }

   public Color GetPaintSlidersValues()
   {
      return Color.white;
   }

   public void SetPaintSlidersValues(Color _color)
   {
   }

   /// <summary>
   /// Click handlers such as PaintButtonHandler check this to ignore presses while either prompt is
   /// open.
   /// </summary>
   public bool isRateWindowActive()
   {
      return RateWindowOpened || VKWindowOpened;
   }

   public void OpenRateWindow()
   {
      RateWindowOpened = true;
      RateWindowTitle.text = Localiz.Dict["RateWindowTitle"];
      RateWindowText.text = Localiz.Dict["RateWindowNormalText"];
      RateWindowCloseButtonText.text = Localiz.Dict["RateWindowCloseButton"];

      RateWindowGO.SetActiveRecursively(true);
   }

   /// <summary>
   /// Reports whether a rating button was pressed, whether the player closed the window or the
   /// redirect did.
   /// </summary>
   public void CloseRateWindow()
   {
      RateWindowOpened = false;

      if (RateWindowSuccessRate)
      {
         GameControl.RateWindowHandler(true);
      }
      else
      {
         GameControl.RateWindowHandler(false);
      }

      RateWindowGO.SetActiveRecursively(false);
   }

   public void OpenVKWindow()
   {
      VKWindowOpened = true;
      VKWindowGO.SetActiveRecursively(true);
   }

   /// <summary>
   /// The flag is stored, and 5 money is added and saved, before the window closes and the page
   /// opens, so the bonus is already saved when the app hands off.
   /// </summary>
   public void RedirectVKWindow()
   {
      ObscuredPrefs.SetInt("VKWindowOpened", 1);
      GameControl.ChangeMoney(5.0f);
      GameControl.SaveData();
      CloseVKWindow();
      GameControl.EventControl.RedirectToVK();
   }

   public void CloseVKWindow()
   {
      VKWindowOpened = false;
      VKWindowGO.SetActiveRecursively(false);
   }

   /// <summary>
   /// Any mark hides the rating buttons and counts as rated. A 4 or 5 starts a five-second
   /// countdown for Update and hides the close button meanwhile; lower marks only show a thank-you
   /// text.
   /// </summary>
   public void RateHandler(int _mark)
   {
      GarageSoundController.Instance.PlayUIClick();
      RateWindowSuccessRate = true;
      RateWindowRateButtonsParentGO.SetActiveRecursively(false);

      if (_mark == 4 || _mark == 5)
      {
         RateWindowRedirectTimer = 5.0f;
         RateWindowCloseButtonGO.SetActiveRecursively(false);
      }
      else
      {
         RateWindowText.text = Localiz.Dict["RateWindowThanksTextButton"];
      }
   }

   /// <summary>
   /// The text changes only when the whole-second part drops: from 5.0 the first frame lands near
   /// 4.98, the floor goes from 5 to 4 and 4 is shown. Once the timer falls below 1 the floor hits
   /// 0: the store page opens, the timer is zeroed and the window closes as rated, about four
   /// seconds after the press.
   /// </summary>
   public void Update()
   {
      if (RateWindowRedirectTimer > 0.0f)
      {
         int _seconds_before = Mathf.FloorToInt(RateWindowRedirectTimer);
         RateWindowRedirectTimer -= Time.deltaTime;
         int _seconds_left = Mathf.FloorToInt(RateWindowRedirectTimer);

         if (_seconds_before != _seconds_left)
         {
            if (_seconds_left != 0)
            {
               RateWindowText.text = string.Format(Localiz.Dict["RateWindowRedirectText"], _seconds_left);
            }
            else
            {
               Application.OpenURL("market://details?id=com.example.rd");
               RateWindowRedirectTimer = 0.0f;
               CloseRateWindow();
            }
         }
      }
   }

   /// <summary>
   /// Stores the value 1 that Init checks, then hides the window.
   /// </summary>
   public void AcceptPrivacyPolicy()
   {
       ObscuredPrefs.SetInt("AcceptPrivacyPolicy", 1);
       VisiblePPWindow(false);
   }

   public void VisiblePPWindow(bool _vis)
   {
       PP_WindowGO.SetActiveRecursively(_vis);
   }
}
