/*
 * Receives garage button presses and turns them into game actions. Actions needing consent follow
 * one pattern: a handler stores the action in RegisteredHandler and opens a confirmation,
 * YesButtonHandler runs it and closes the window, and NoButtonHandler closes it and drops the
 * action, so only the latest registered action can run. The two internet wrappers show a loading
 * window, ask TimersController for the connection state, fall back to a coroutine check when it
 * reports none, and then run the success or failure action. Init must supply the GameController
 * first.
 */
using System;
using UnityEngine;

public class UIEventConroller : MonoBehaviour 
{
   private GameController GC;

   /// <summary>
   /// The action for the next Yes press; each registering handler overwrites it.
   /// </summary>
   public AfterConfirmationHandler RegisteredHandler;

   public void Init(GameController _game_c)
   {
      GC = _game_c;
   }

   /// <summary>
   /// Skips the check and runs _handler at once when the tutorial is active or ads are disabled. On
   /// success it also calls TimersController.CheckRealtime after the handler; on failure it runs
   /// _fail_handler, or shows the big no-internet window when none is given.
   /// </summary>
   public void CheckInternetWrapper(string _text_id, System.Action _handler, System.Action _fail_handler = null)
   {
      if (TutorC.IsActive() || ShopInfo.AdDisabled)
      {
         _handler();
         return;
      }
      
      GC.NewUIControl.VisibleInternetLoadingWindow(true);
      Action<bool> _result = delegate (bool isConnected)
          {
              GC.NewUIControl.VisibleInternetLoadingWindow(false);
              if (isConnected)
              {
                  _handler();

                  TimersController.Instance.CheckRealtime();                  
              }
              else
              {
                  if (_fail_handler != null)
                  {
                      _fail_handler();
                  }
                  else
                  {
                      GC.NewUIControl.ShowBigInternetWindow();
                  }
              }
          };

      // A false answer from TimersController is not final: the ExControl coroutine checks again,
      // and its answer decides.
      TimersController.Instance.CheckInternet(delegate(bool _state)
         {
             if (!_state)
             {
                 StartCoroutine(GC.ExControl.checkInternetConnection(_result));
             }
             else
             {
                 _result(true);
             }
         });
   }

   /// <summary>
   /// A lighter variant: only the tutorial skips the check, there is no realtime check on success,
   /// and _fail_handler is called without a null check, so it must be given.
   /// </summary>
   public void LightCheckInternetWrapper(System.Action _handler, System.Action _fail_handler)
   {
      if (TutorC.IsActive())
      {
         _handler();
         return;
      }

      GC.NewUIControl.VisibleInternetLoadingWindow(true);

      Action<bool> _result = delegate (bool isConnected)
         {
            GC.NewUIControl.VisibleInternetLoadingWindow(false);

            if (isConnected)
            {
               _handler();
            }
            else
            {
                _fail_handler();
            }
         };

      TimersController.Instance.CheckInternet(delegate(bool _state)
      {
         if (!_state)
         {
            StartCoroutine(GC.ExControl.checkInternetConnection(_result));
         }
         else
         {
             _result(true);
         }
      });
   }

   public void PaintButtonHandler()
   {
      if (GC.UIControl.isRateWindowActive())
         return;

      GC.CarsLoader.OpenPaintPanel();
   }

   /// <summary>
   /// A confirmation prompt with the hire price formatted into its {0}; the action runs only on
   /// Yes.
   /// </summary>
   public void HireMechanicHandler(System.Action _act)
    {
       RegisteredHandler = new AfterConfirmationHandler(_act);
       GC.NewUIControl.OpenConfirmationWindow(string.Empty, Localiz.Native("Вы действительно хотите нанять механика за {0}?"), BalanceDB.GetHireMechanicPrice(), true, false);
    }

   public void SkipReapirHandler(System.Action _act, float _price)
   {
      RegisteredHandler = new AfterConfirmationHandler(_act);
      GC.NewUIControl.OpenConfirmationWindow(string.Empty, Localiz.Native("Вы действительно хотите пропустить ремонт машины за {0}?"), _price, true, false);
   }

   public void BuyButtonHandler()
    {
        float _money_price = GC.CarsLoader.GetCurrentCarMoneyPrice();
        // The gold price is stored scaled by 1000, e.g. 25000 becomes 25.
        float _gold_price = GC.CarsLoader.GetCurrentCarGoldPrice() / 1000.0f;

       // A money price of exactly 0 marks a gold-only car: the purchase is registered, and a
       // confirmation opens only if the player has enough gold; otherwise the not-enough window
       // shows.
       if(_money_price == 0.0f)
        {
          RegisteredHandler = new AfterConfirmationHandler(GC.CarsLoader.BuyCar);
          if (GC.CheckGold(_gold_price))
          {
              GC.NewUIControl.OpenConfirmationWindow("BuyConfirmationTitle", "BuyConfirmationText", _gold_price, true, true, "CW_WindowDefaultButtons");
          }
          else
          {
              GC.NewUIControl.OpenIsntEnoughMoneyWindow();
          }
        }
        else
        {
            // Otherwise the player picks a currency: 0 pays money and 1 pays gold, each checked
            // first and bought at once without a further confirmation; the chooser closes after
            // any choice.
            GC.NewUIControl.OpenMoneyGoldWindow(Localiz.Native("Выбери валюту для оплаты покупки автомобиля"),
                                                _money_price,
                                                _gold_price,
                                                delegate(int _var)
                                                    {
                                                        if (_var == 0)
                                                        {
                                                            if (GC.CheckMoney(_money_price))
                                                            {
                                                                GC.CarsLoader.BuyCar(false, false);
                                                            }
                                                            else
                                                            {
                                                                GC.NewUIControl.OpenIsntEnoughMoneyWindow();
                                                            }
                                                        }
                                                        else if (_var == 1)
                                                        {
                                                            if (GC.CheckGold(_gold_price))
                                                            {
                                                                GC.CarsLoader.BuyCar(false, true);
                                                            }
                                                            else
                                                            {
                                                                GC.NewUIControl.OpenIsntEnoughMoneyWindow();
                                                            }
                                                        }
                                                        GC.NewUIControl.CloseMoneyGoldWindow();
                                                    });
        }
   }

   /// <summary>
   /// Sell and trade-in register their action here and let CarsLoader open the matching
   /// confirmation window.
   /// </summary>
   public void SellButtonHandler()
   {
      RegisteredHandler = new AfterConfirmationHandler(GC.CarsLoader.SellCar);
      GC.CarsLoader.OpenSellCarWindow();
   }

   public void BuyLocationHandler(int _location_id, float _location_price)
   {
      // The text is already localized and formatted, so it is passed with no money parameter and
      // _localized false, to be shown as is.
      RegisteredHandler = new AfterConfirmationHandler(() => GC.BuyLocation(_location_id, _location_price));

       string _text = string.Format( Localiz.Native("Вы действительно хотите разблокировать локацию {0} за {1}?"),
                                    Localiz.Structs["Locations"][_location_id],
                                    Localiz.Gold(_location_price) );

      GC.NewUIControl.OpenConfirmationWindow(string.Empty, _text, 0.0f, false, false);
   }

   public void TradeInButtonHandler()
   {
      RegisteredHandler = new AfterConfirmationHandler(GC.CarsLoader.TradeInCar);
      GC.CarsLoader.OpenTradeInWindow();
   }
   
   public void YesButtonHandler()
   {
      RegisteredHandler();
      GC.NewUIControl.CloseConfirmationWindow();
   }

   public void NoButtonHandler()
   {
      GC.NewUIControl.CloseConfirmationWindow();
      RegisteredHandler = null;
   }
   
   public void AddMoneyHandler()
   {
      if (TutorC.IsActive())
          return;
      
      GC.NewUIControl.OpenScreen(EUIScreen.Shop);
   }

   public void ReturnBackButtonHandler()
   {
      GC.UIControl.ReturnButtonHandler();
   }

   public void OpenGirlsPanelHandler()
   {
      GC.UIControl.OpenGirlsWindow();
   }

   public void OpenRaceGridButtonHandler()
   {
      if (GC.UIControl.isRateWindowActive())
         return;
   }

   public void CloseRaceGridButtonHandler()
   {
      GC.UIControl.VisibleRacesPanel(false);
   }

   /// <summary>
   /// Saves progress before showing the full loading window, which also picks a random background
   /// and tip.
   /// </summary>
   public void StartRaceHandler()
   {
      GC.SaveData();
      GC.UIControl.VisibleFullLoadingWindow(true);
   }

   public void CloseInformationWindow()
   {
      GC.NewUIControl.CloseWindows();
   }

   /// <summary>
   /// Both redirects open an external page through Application.OpenURL: the social page here and
   /// the privacy policy below.
   /// </summary>
   public void RedirectToVK()
   {
      Application.OpenURL("http://www.vk.com/rd_game");
   }

   public void RedirectToPP()
   {
       Application.OpenURL("http://www.studio.example/privacy-policy/games/rd");
   }
}
