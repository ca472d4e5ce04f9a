/*
 * Runs the single time-limited unique offer. The active offer number and its start time are kept
 * in GC.Data.Shop; Init rebuilds the countdown from them after a restart, Update counts it down,
 * and DisableUniqueOffer clears it and saves. ShowUniqueOfferWindow fills the offer window from
 * the table built in Init, indexed by the offer type's integer value. Purchases are passed to
 * ShopInfo. Init must run before the other methods, since they rely on GC and the table.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// One row of the offer table: a localization key for the name, the bonus item, a kit number, gold
/// and money amounts, and a profit percentage shown in the window.
/// </summary>
public struct UOfferData
{
    public string OfferName;
    public bool BonusIsCar;
    public int BonusCarKitID;
    public string CarOrMechBonus;
    public float GoldCount;
    public float MoneyCount;
    public int Profit;

    public UOfferData(string _name, string _bonus, int _kit_id, float _gold_count, float _money_count, int _profit)
    {
        OfferName = _name;
        BonusCarKitID = _kit_id;
        CarOrMechBonus = _bonus;
        GoldCount = _gold_count;
        MoneyCount = _money_count;
        Profit = _profit;

        // Only the exact text "new mech" marks a mechanic bonus; any other value is treated as a
        // car.
        BonusIsCar = _bonus != "new mech";

    }
}

public class RT_OffersController : MonoBehaviour
{
    public GameObject UniqueOfferWindowGO;

    GameController GC;
    /// <summary>
    /// Index of the live offer, or -1 when there is none. It selects both the table row and the
    /// shop item.
    /// </summary>
    int CurrentAvailableOffer;
    /// <summary>
    /// Seconds left on the live offer, counted down in Update.
    /// </summary>
    float AvailableOfferTimer;
    /// <summary>
    /// Timer label of the open window. It is null while the window is closed, so UpdateTimers then
    /// updates only the notification.
    /// </summary>
    Text ActiveOfferWindowTimer;

    UOfferData[] OffersData;
    // Sinleton
    static RT_OffersController instance = null;


    public static RT_OffersController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        
    }

    public void Init(GameController _gc)
    {
        GC = _gc;

        InitializeAvailableUniqueOffer();

        // Rows follow UniqueOfferType order: type 0 reads the first row and type 5 the last.
        OffersData = new UOfferData[]
        {
            new UOfferData("Uoffer_StarterPackName", "Desyatka",    2,  0.15f,    30,  80),
            new UOfferData("Uoffer_100OvertakesName",       "new mech", 0,  0.15f,    30,  70),
            new UOfferData("Uoffer_NewLocationName",        "Sentinel", 3,  0.20f,    40,  70),
            new UOfferData("Uoffer_NewLocationName",        "Infinity", 2,  0.40f,    60,  70),
            new UOfferData("Uoffer_NewLocationName",        "Thunder",  3,  0.60f,    90,  70),
            new UOfferData("Uoffer_NewLocationName",        "Ironclaw", 3,  1.00f,    150, 70),
        };

        // The notification is shown here regardless of the current screen, unlike the screen check
        // inside InitializeAvailableUniqueOffer.
        if (CurrentAvailableOffer != -1)
            GC.NewUIControl.ShowUOfferNotification();
    }

    public void ShowUniqueOfferWindow(UniqueOfferType _type)
    {
        UOfferData _data = OffersData[(int)_type];

        Transform _window = UniqueOfferWindowGO.transform;

        // Children are looked up by fixed names, so the window prefab must keep this hierarchy.
        Transform _top = _window.Find("Top");
        Transform _bottom = _window.Find("Bottom");
        Transform _price_block = _window.Find("PriceBlock");
        Transform _info = _window.Find("Info");

        Text _offer_title = _top.Find("OfferTitleLabel").gameObject.GetComponent<Text>();
        Text _offer_name = _top.Find("OfferName").gameObject.GetComponent<Text>();
        ActiveOfferWindowTimer = _top.Find("OfferTimer").gameObject.GetComponent<Text>();

        Text _offer_price_l = _price_block.Find("PriceLabel").gameObject.GetComponent<Text>();
        Text _offer_price_v = _price_block.Find("PriceValue").gameObject.GetComponent<Text>();
        Text _offer_profit_l = _price_block.Find("Profitlabel").gameObject.GetComponent<Text>();
        Text _offer_profit_v = _price_block.Find("ProfitValue").gameObject.GetComponent<Text>();

        Image _image = _window.Find("Image").gameObject.GetComponent<Image>();

        Text[] _info_data_arr = new Text[]
        {
            _info.Find("CarBlock").Find("Label").gameObject.GetComponent<Text>(),
            _info.Find("CarBlock").Find("Value").gameObject.GetComponent<Text>(),
            _info.Find("GoldBlock").Find("Label").gameObject.GetComponent<Text>(),
            _info.Find("GoldBlock").Find("Value").gameObject.GetComponent<Text>(),
            _info.Find("MoneyBlock").Find("Label").gameObject.GetComponent<Text>(),
            _info.Find("MoneyBlock").Find("Value").gameObject.GetComponent<Text>(),
            _info.Find("AdditionalInfo").Find("1Line").gameObject.GetComponent<Text>()
        };

        Text _later_button_l = _bottom.Find("LaterButton").Find("Text").gameObject.GetComponent<Text>();
        Text _buy_button_l = _bottom.Find("BuyButton").Find("Text").gameObject.GetComponent<Text>();


        _offer_title.text = Localiz.Dict["Uoffer_Title"].ToUpper();
        _offer_name.text = Localiz.Dict[_data.OfferName].ToUpper();

        string _gold_str = Localiz.Gold(_data.GoldCount);
        string _money_str = Localiz.Money(_data.MoneyCount, true);

        _info_data_arr[0].text = Localiz.Dict[_data.BonusIsCar ? "Uoffer_CarLabel" : "Uoffer_MechLabel"].ToUpper();
        // The bonus text key carries the offer number; for example, type 2 reads
        // Uoffer2_cmBonusDescription.
        _info_data_arr[1].text = Localiz.Dict[String.Format("Uoffer{0}_cmBonusDescription", (int)_type)];
        _info_data_arr[2].text = string.Format(Localiz.Dict["UOfferAddResources"], _gold_str);
        _info_data_arr[3].text = Localiz.Dict["UOfferGoldDescription"];
        _info_data_arr[4].text = string.Format(Localiz.Dict["UOfferAddResources"], _money_str);
        _info_data_arr[5].text = Localiz.Dict["UOfferMoneyDescription"];
        _info_data_arr[6].text = Localiz.Dict["Uoffer_AdAndOffline"].ToUpper();

        _offer_price_l.text = Localiz.Dict["UofferPriceTitle"];
        _offer_profit_l.text = Localiz.Dict["UofferProfitTitle"];
        _offer_profit_v.text = String.Format("{0}%", _data.Profit);

        // The price comes from the shop item at CurrentAvailableOffer, not from _type.
        string _id = ShopInfo.GetPurchaserComp().GetInAppData(EShopSection.UniqueOffers, CurrentAvailableOffer).ID;
        _offer_price_v.text = ShopInfo.GetPurchaserComp().GetPriceByID(_id);

        _image.sprite = (Sprite)Resources.Load("offers/" + ((int)_type).ToString(), typeof(Sprite));

        // The Uoffer_Buttons entry holds both captions separated by a comma. The part before the
        // comma labels Later and the part after it labels Buy.
        _later_button_l.text = Localiz.Dict["Uoffer_Buttons"].Split(new char[] { ',' })[0].ToUpper();
        _buy_button_l.text = Localiz.Dict["Uoffer_Buttons"].Split(new char[] { ',' })[1].ToUpper();

        UpdateTimers();

        UniqueOfferWindowGO.SetActiveRecursively(true);

    }

    public UOfferData GetOfferData(int _id)
    {
        return OffersData[_id];
    }

    public void AcceptUniqueOfferWindow()
    {
        ShopInfo.ActivatePurchaseHandler(EShopSection.UniqueOffers, CurrentAvailableOffer, false);        
    }

    public bool IsOfferWindowOpened()
    {
        return UniqueOfferWindowGO.active;
    }

    public void CloseUniqueOfferWindow()
    {
        UniqueOfferWindowGO.SetActive(false);
        ActiveOfferWindowTimer = null;
    }

    // Unique Offers's Methods
    void InitializeAvailableUniqueOffer()
    {
        float _durate_time = BalanceDB.GetOfferDurationInSeconds();

        if (GC.Data.Shop.CurrentUniqueOfferID != -1)
        {
            // Elapsed seconds since the offer started. With a duration of 86400 and an offer begun
            // 3600 s ago, 82800 s remain; more than 86400 s elapsed ends the offer.
            float _diff = GetCurrentTimeValue() - GC.Data.Shop.CurrentUniquerOfferDate;

            if (_diff > _durate_time)
            {
                DisableUniqueOffer();
            }
            else
            {
                CurrentAvailableOffer = GC.Data.Shop.CurrentUniqueOfferID;
                AvailableOfferTimer = _durate_time - _diff;

                if(GC.NewUIControl.GetCurrentScreenType() != EUIScreen.Garage)
                    GC.NewUIControl.ShowUOfferNotification();

                UpdateTimers();
            }
        }
        else
        {
            CurrentAvailableOffer = -1;
        }
    }

    public bool isOfferAvailable()
    {
        return CurrentAvailableOffer != -1;
    }

    public void OpenCurrentOfferFromNotification()
    {
        ShowUniqueOfferWindow((UniqueOfferType)CurrentAvailableOffer);
    }

    public void ActivateUniqueOffer(UniqueOfferType _type)
    {
        // The offer and the current time are stored first. InitializeAvailableUniqueOffer then
        // sees almost no elapsed time and starts the full countdown, before the window opens and
        // the data is saved.
        GC.Data.AdAndPushData.NewUOPushHasntCreated = true;

        GC.Data.Shop.CurrentUniqueOfferID = (int)_type;
        GC.Data.Shop.CurrentUniquerOfferDate = GetCurrentTimeValue();

        InitializeAvailableUniqueOffer();
        ShowUniqueOfferWindow(_type);

        NotificationsController.Instance.UpdateAllNotifications();

        GC.SaveData();
    }

    public void DisableUniqueOffer()
    {
        GC.Data.Shop.CurrentUniqueOfferID = -1;
        CurrentAvailableOffer = -1;
        AvailableOfferTimer = 0;
        GC.SaveData();

        GC.NewUIControl.HideUOfferNotification();
    }

    public float GetCurrentTimeValue()
    {
        // Whole seconds since the fixed reference DateTime on the local clock, truncated to an int
        // and returned as a float.
        TimeSpan _time_span = DateTime.Now - (new DateTime(2000, 1, 1));

        return (int)_time_span.TotalSeconds;
    }

    void UpdateTimers()
    {
        // Rounds up, so 12.2 s left shows as 13. The same text goes to the notification and, when
        // the window is open, to the window.
        int _int_timer = Mathf.CeilToInt(AvailableOfferTimer);

        string _hhmmss = Localiz.Time(_int_timer);
        
        GC.NewUIControl.UpdateUOfferNotification(_hhmmss);

        if (ActiveOfferWindowTimer != null)
        {
            ActiveOfferWindowTimer.text = string.Format(Localiz.Dict["Uoffer_Timer"], _hhmmss);
        }
    }

    public void Update()
    {
        if (AvailableOfferTimer > 0)
        {
            // Labels are rewritten only when the rounded-up seconds change, about once a second.
            // At zero or below the offer is disabled; a timer already at 0 does nothing.
            int _old_int_timer = Mathf.CeilToInt(AvailableOfferTimer);

            AvailableOfferTimer -= Time.deltaTime;

            if (AvailableOfferTimer <= 0)
            {
                DisableUniqueOffer();
            }
            else
            {
                int _new_int_timer = Mathf.CeilToInt(AvailableOfferTimer);

                if (_new_int_timer != _old_int_timer)
                    UpdateTimers();
            }
        }
    }
}
