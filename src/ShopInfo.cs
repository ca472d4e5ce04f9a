/*
 * Static shop state that turns in-app purchase results from the Purchaser component into rewards.
 * Init copies the saved flags and starts the purchaser. ActivatePurchaseHandler records that a
 * purchase was started, and whether it came from a race, before asking the purchaser to buy. The
 * purchaser's result comes back through PurchaseComplete, which maps the product ID to a section
 * and number and calls MakeReward or PurchaseFail. The two private flags shared by these calls
 * choose the path: a race purchase is handed back to the race controller, and a reward that
 * arrives with no started purchase is treated as a restore.
 */
using UnityEngine;

public static class ShopInfo
{
    /// <summary>
    /// Set from PlayerHasBoughtSmth at Init, and set to true by every reward, race or not.
    /// </summary>
    public static bool AdDisabled;
    /// <summary>
    /// Taken from the load data at Init and indexed by unique offer number.
    /// </summary>
    public static bool[] UniqueOffersHistory;

    /// <summary>
    /// Set by ActivatePurchaseHandler and cleared after a reward or failure; when it is false as a
    /// reward arrives, MakeReward treats the reward as a restore of earlier purchases.
    /// </summary>
    static bool PurchaseWasStarted;
    /// <summary>
    /// Both MakeReward and PurchaseFail check this first and, when it is set, report only to
    /// RT_RaceController.
    /// </summary>
    static bool PurchaseInRaceMode;

    /// <summary>
    /// The flags are copied before StartInit so they are already set if the purchaser calls back
    /// during its initialisation.
    /// </summary>
    static public void Init(OfferAndShopLoadData _data)
    {
        AdDisabled = _data.PlayerHasBoughtSmth;
        UniqueOffersHistory = _data.UniqueOffersHistory;

        GetPurchaserComp().StartInit();
    }

    /// <summary>
    /// Searches the scene on every call; when no Purchaser exists, FindObjectOfType returns null
    /// and the callers' member calls throw.
    /// </summary>
    static public Purchaser GetPurchaserComp()
    {
        return Object.FindObjectOfType<Purchaser>();
    }

    public static void PurchaseComplete(string _id)
    {
        // Element 0 is the shop section and element 1 the product number within it; -1 in element
        // 0 means the ID is unknown, which is handled as a failed purchase.
        int[] type_and_number = GetPurchaserComp().GetProductTypeAndNumberByID(_id);
        if (type_and_number[0] != -1)
        {
            MakeReward((EShopSection)type_and_number[0], type_and_number[1]);
        }
        else
        {
            PurchaseFail();
        }
    }

    public static void MakeReward(EShopSection _type, int _id)
    {
        // The race path only disables ads and tells the race controller the purchase succeeded; no
        // currency is added and nothing is saved here.
        if(PurchaseInRaceMode)
        {
            AdDisabled = true;
            PurchaseWasStarted = false;
            PurchaseInRaceMode = false;
            var rc = Object.FindObjectOfType<RT_RaceController>();
            rc.BuyIAPGoldInRace(true);

            return;
        }

        GameController gc = Object.FindObjectOfType<GameController>();
        RT_UIController ur = Object.FindObjectOfType<RT_UIController>();

        bool purches_restore = false;

        if (!PurchaseWasStarted)
        {
            purches_restore = true;
        }

        string info_message = string.Empty;

        AdDisabled = true;

        float money_value = 0;
        float gold_value = 0;
        InAppData data = GetPurchaserComp().GetInAppData(_type, _id);
		// For ordinary packs the message depends on the counts: both non-zero gives the combined
		// text, money zero gives the gold text (even if gold is also zero), otherwise the money
		// text. For example, money 0 and gold 500 selects the gold message.
		if (_type != EShopSection.UniqueOffers)
		{
            money_value = data.MoneyCount;
            gold_value = data.GoldCount;
            string _money_or_gold_text = string.Empty;
            if (money_value != 0 && gold_value != 0)
			{
				_money_or_gold_text = Localiz.Native("Деньги и золото зачислены на счёт!");
			}
			else if (money_value == 0)
			{
				_money_or_gold_text = Localiz.Native("Золото зачислено на счёт!");			
			}
			else
			{
				_money_or_gold_text = Localiz.Native("Деньги зачислены на счёт!");
            }
            
            info_message = Localiz.Native("Поздравляем с приобретением! ") + _money_or_gold_text;
		}
        else
        {
            // Unique offers take their counts from the offer data, mark the offer as bought in the
            // saved history and close and disable the offer window.
            UOfferData offer_data = RT_OffersController.Instance.GetOfferData(_id);
            
			gc.Data.Shop.UniqueOffersHistory[_id] = true;
            
            money_value = offer_data.MoneyCount;
            gold_value = offer_data.GoldCount;
            RT_OffersController.Instance.CloseUniqueOfferWindow();
			RT_OffersController.Instance.DisableUniqueOffer();

            info_message = Localiz.Native("Поздравляем с приобретением! Деньги и золото зачислены, ");
			if (offer_data.BonusIsCar)
            {
                string _car_name = offer_data.CarOrMechBonus;

                // Switching to the bonus car first makes the CarsLoader calls below act on it: an
                // unowned car is bought with the bonus body kit, while an owned one gets the kit
                // written into its tuning and saved.
                gc.CarsLoader.SwitchCar(_car_name);

                if(gc.CarsDB.BuyedCars.FindIndex((_c) => { return _c.DB_Info.Name == _car_name; }) == -1)
                {
                    gc.CarsLoader.BuyCar(true, false, offer_data.BonusCarKitID);
                }
                else
                {
                    CarVisTunData vis_tun_data = gc.CarsLoader.GetVisTunData();
                    vis_tun_data.BodyKitID = offer_data.BonusCarKitID;
                    gc.CarsLoader.UpdateVisTunData(vis_tun_data, VisTunSectionE.BodyKits);
                    gc.CarsLoader.SaveVisTunData();
                }

                // These two cars also get disk 7 and tyre type 0; Sentinel additionally gets a
                // near-white body and suspension distance 0.2, all saved under the Disks section.
                if (_car_name == "Desyatka" || _car_name == "Sentinel")
                {
                    CarVisTunData vis_tun_data = gc.CarsLoader.GetVisTunData();
                    DefWheelData wheel_data = vis_tun_data.WheelData;
                    wheel_data.DiskID = 7;
                    wheel_data.TyreType = 0;

                    if (_car_name == "Sentinel")
                    {
                        vis_tun_data.BodyColor = new Color32(241, 241, 241, 255);
                        vis_tun_data.SuspDistance = 0.2f;
                    }

                    gc.CarsLoader.UpdateVisTunData(vis_tun_data, VisTunSectionE.Disks);
                    gc.CarsLoader.SaveVisTunData();
                }

                // On a restore the active car is switched back to Kopeyka instead of leaving the
                // bonus car selected.
                if (purches_restore)
                {
                    gc.CarsLoader.SwitchCar("Kopeyka");
                }
                else
                {
                    gc.CarsLoader.SwitchCar(_car_name);
                }

                info_message += Localiz.Native("а новая машина ждёт тебя в гараже!");
            }
            else
            {
                // An offer whose bonus is not a car hires a mechanic instead.
                MechanicsController.Instance.HireMechanicByUniqueOffer();

                info_message += Localiz.Native("а новый механик готов к работе!");
			}
        }
        
        Debug.Log("_gold_value " + (gold_value * 1000f));
        Debug.Log("_money_value" + money_value);

        // Currency is added only after the unit bonuses are applied, and the bought flag is set
        // before one SaveData call stores everything.
        gc.ChangeGold(gold_value);
        gc.ChangeMoney(money_value);
        
        gc.Data.Shop.PlayerHasBoughtSmth = true;
        
        gc.SaveData();


        // A restore keeps the current screen and replaces the whole message with the localized
        // restore text.
        if (!purches_restore)
        {
            ur.OpenScreen(EUIScreen.MainMenu);
		}
        
        if (purches_restore)
        {
            info_message = Localiz.Dict["SuccesPurchasesRestore"];
        }

		ur.OpenInformationWindow(info_message, true, null);
        
        // Cleared last, so any later reward that arrives without a new ActivatePurchaseHandler
        // call counts as a restore.
        PurchaseWasStarted = false;

        ExternalController.Instance.AdControl.VisibleGarageBanner(false);
    }

    /// <summary>
    /// The section is passed to the purchaser as its integer value; _race_mode defaults to false
    /// for shop purchases.
    /// </summary>
    public static void ActivatePurchaseHandler(EShopSection _type, int _id, bool _race_mode = false)
    {
        PurchaseWasStarted = true;
        PurchaseInRaceMode = _race_mode;

        Debug.Log("ActivatePurchaseHandler " + _type + " " + _id);

        GetPurchaserComp().BuyPurchaseN((int)_type, _id);
    }

    /// <summary>
    /// In race mode the failure goes to the race controller as false; otherwise a localized failure
    /// window is shown.
    /// </summary>
    public static void PurchaseFail()
    {
        if (PurchaseInRaceMode)
        {
            PurchaseWasStarted = false;
            PurchaseInRaceMode = false;
            var rc = Object.FindObjectOfType<RT_RaceController>();
            rc.BuyIAPGoldInRace(false);
            return;
        }

        GameController gc = Object.FindObjectOfType<GameController>();
        RT_UIController ur = Object.FindObjectOfType<RT_UIController>();

        ur.OpenInformationWindow(Localiz.Dict["PurchaseFailDescription"], true, null);
		PurchaseWasStarted = false;
    }
}
