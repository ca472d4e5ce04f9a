/*
 * Builds the shop plates for one purchase section and routes plate clicks to the purchase flow.
 * Call SetSectionBeforeOpening before Open, since Open reads CurrentSection to choose the in-app
 * data, captions and sprites. Open fills one plate per entry in PlatesRoots: the first reuses the
 * plate already under its root, and the rest are copied from PatternPlate and kept in
 * GeneratedPlates. Close destroys only those copies, so the reused plate survives from one opening
 * to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ShopSectionScreen : RT_UIBaseScreen
{
    public RectTransform PatternPlate;
    public RectTransform[] PlatesRoots;

    /// <summary>
    /// Holds only the plates copied from PatternPlate, so that Close can destroy them; the first
    /// root's own plate is never added.
    /// </summary>
    List<GameObject> GeneratedPlates;

    EShopSection CurrentSection;

    Purchaser PurchaserComp;

    public void SetSectionBeforeOpening(EShopSection _section)
    {
        CurrentSection = _section;
    }

    protected override void Build()
    {

        ArrayNameInLocaliz = "ShopMenuScreen";
        base.Build();

    }

    public override void Open()
    {
        PurchaserComp = ShopInfo.GetPurchaserComp();

        GeneratedPlates = new List<GameObject>();
        for (int i = 0; i < PlatesRoots.Length; i++)
        {
            Transform _r = PlatesRoots[i];

            Transform _root_tf;
            if (i == 0)
            {
                // Root 0 already holds a plate in the scene, so it is filled in place instead of
                // copied.
                _root_tf = _r.GetChild(0);
            }
            else
            {
                _root_tf = HelpUI.DuplicateTFtoNewParent(PatternPlate, _r);
                GeneratedPlates.Add(_root_tf.gameObject);
            }

            string _name, _price, _eco, _sprite;
            // The loop index picks the offer, so root i always shows the section's i-th in-app
            // item.
            InAppData _data = PurchaserComp.GetInAppData(CurrentSection, i);
            if (CurrentSection == EShopSection.Gold)
            {
                _name = Localiz.Gold(_data.GoldCount);
                _sprite = "gold";
            }
            else if (CurrentSection == EShopSection.Money)
            {
                _name = "<size=42>" + Localiz.Money(_data.MoneyCount, true) + "</size>";
                _sprite = "money";
            }
            else
            {
                _name = Localiz.Gold(_data.GoldCount) + " +\n<size=42>" + Localiz.Money(_data.MoneyCount, true) + "</size>";
                _sprite = "pack";
            }
            // Sprite names are 1-based; for example, the third Gold plate (i = 2) loads
            // "shop_plates/gold3".
            _sprite = _sprite + (i + 1);

            _eco = string.Format(Localiz.Native("СКИДКА\n{0}%"), _data.Economy);
            _price = PurchaserComp.GetPriceByID(_data.ID);

            // Copies the index so each lambda captures its own value and not the shared loop
            // variable.
            int _targ_id = i;
            //Вешаем обработчик нажатия
            EventTrigger.Entry _entry = new EventTrigger.Entry();
            _entry.eventID = EventTriggerType.PointerClick;
            _entry.callback.AddListener((eventData) => { ItemHandler(_targ_id); });

            var _ev_trigger_comp = _root_tf.gameObject.GetComponent<EventTrigger>();
            if (_ev_trigger_comp == null)
            {
                _ev_trigger_comp = _root_tf.gameObject.AddComponent<EventTrigger>();
            }
            // Replaces the whole trigger list rather than adding to it, so the reused first plate
            // does not build up one more click handler on every Open.
            _ev_trigger_comp.triggers = new List<EventTrigger.Entry>() { _entry };


            HelpUI.ChildTxt(_root_tf, "Name").fontSize = CurrentSection == EShopSection.Money ? 42 : 54;
            HelpUI.ChildTxt(_root_tf, "Name").text = _name;
            HelpUI.ChildTxt(_root_tf, "Price").text = _price;
            Transform _economy_tf = _root_tf.Find("EconomyLine");
            // A zero discount hides the economy banner by clearing its text and turning off its
            // image.
            if (_data.Economy != 0)
            {
                HelpUI.ChildTxt(_economy_tf, "Text").text = _eco;
                _economy_tf.GetComponent<Image>().enabled = true;
            }
            else
            {
                HelpUI.ChildTxt(_economy_tf, "Text").text = string.Empty;
                _economy_tf.GetComponent<Image>().enabled = false;
            }

            _root_tf.gameObject.GetComponent<Image>().sprite = (Sprite)Resources.Load("shop_plates/" + _sprite, typeof(Sprite));

        }

        // The base Open runs only after every plate is filled.
        base.Open();

        HelpUI.ChildTxt(RootGO.transform.Find("RuleBackground"), "Text").text = Localiz.Native("ЛЮБАЯ ПОКУПКА НАВСЕГДА ОТКЛЮЧАЕТ РЕКЛАМУ И ДАЁТ ОФЛАЙН-РЕЖИМ");
    }

    protected override void Localize()
    {
        base.Localize();


    }

    public void ItemHandler(int _id)
    {
        ShopInfo.ActivatePurchaseHandler(CurrentSection, _id, false);
    }

    public override void Close()
    {
        base.Close();

        for (int i = 0; i < GeneratedPlates.Count; i++)
        {
            Destroy(GeneratedPlates[i]);
        }
        GeneratedPlates = new List<GameObject>();
    }

}
