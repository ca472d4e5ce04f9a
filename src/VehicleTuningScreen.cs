/*
 * Builds the vehicle-tuning panel as sections made of switchers and a color picker. A
 * VTUI_SectionStruct copies its container from a pattern, creates one UI copy per element, and
 * stacks the copies downward. Every change to an element calls the section's IntHandler.
 * IntHandler gathers all the element values, passes them to the section's handler, which applies
 * them and returns a cost, and shows the buy button only when some value differs from its default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base for the section's elements: Type chooses which template the section copies, and
/// CurrentValue is the integer the section compares with its default.
/// </summary>
public class VTUI_Element
{
    public VTUI_ElementType Type;
    public RectTransform ElementTF;

    protected VTUI_SectionStruct SectionObj;

    protected int CurrentValue;

    public VTUI_Element(VTUI_ElementType _type)
    {
        Type = _type;
    }

    public virtual void Build(RectTransform _el_tf, VTUI_SectionStruct _section)
    {

    }

    public int GetValue()
    {
        return CurrentValue;
    }

}

public class VTUI_Switcher : VTUI_Element
{
    string Name;
    string[] Variants;

    Text NameLabel;
    Text VariantLabel;
    RectTransform[] Arrows;

    public VTUI_Switcher(string _name, string[] _variants, int _default) : base(VTUI_ElementType.Switcher)
    {
        Name = _name;
        Variants = _variants;
        CurrentValue = _default;
    }

    /// <summary>
    /// Needs an EventTrigger already on each arrow, because entries are added to it, not created.
    /// </summary>
    public override void Build(RectTransform _el_tf, VTUI_SectionStruct _section)
    {
        SectionObj = _section;

        ElementTF = _el_tf;//Здесь личный элемент
        NameLabel = ElementTF.Find("Name").gameObject.GetComponent<Text>();
        VariantLabel = ElementTF.Find("Variant").gameObject.GetComponent<Text>();
        Arrows = new RectTransform[2] { ElementTF.Find("PreviousButton").gameObject.GetComponent<RectTransform>(), ElementTF.Find("NextButton").gameObject.GetComponent<RectTransform>() };

        string[] _arrow_names = new string[2] { Localiz.Native("ПРЕДЫД."), Localiz.Native("СЛЕД.") };
        for (int i = 0; i < 2; i++)
        {
            Arrows[i].Find("Text").gameObject.GetComponent<Text>().text = _arrow_names[i];

            // Copied per iteration so the previous arrow's handler gets -1 and the next arrow's
            // gets +1.
            int _dir = i == 0 ? -1 : 1;

            //Вешаем обработчик нажатия
            EventTrigger.Entry _entry = new EventTrigger.Entry();
            _entry.eventID = EventTriggerType.PointerClick;
            _entry.callback.AddListener( (eventData) => { ArrowHandler(_dir); });
            Arrows[i].gameObject.GetComponent<EventTrigger>().triggers.Add(_entry);
            
        }

        UpdateUIElement();
    }


    void ArrowHandler(int _dir)
    {//-1 при нажатии левой стрелки, +1 - правой.
        // Clamps the value to 0 through Variants.Length - 1; with 3 variants at index 2, +1 gives
        // 3, which is clamped back to 2.
        CurrentValue += _dir;
        if (CurrentValue < 0)
        {
            CurrentValue = 0;
        }
        if (CurrentValue >= Variants.Length)
        {
            CurrentValue = Variants.Length - 1;
        }

        UpdateUIElement();
        SectionObj.IntHandler();
    }


    void UpdateUIElement()
    {
        //Здесь обновление данных о элементе.
        NameLabel.text = Name;
        VariantLabel.text = Variants[CurrentValue];

        // Hides the arrow that could move the value past either end.
        Arrows[0].gameObject.SetActive(CurrentValue > 0);
        Arrows[1].gameObject.SetActive(CurrentValue < Variants.Length - 1);
    }

}

public class VTUI_ColorPicker : VTUI_Element
{
    Color CurrentColor;

    public VTUI_ColorPicker(int _value) : base(VTUI_ElementType.ColorPicker)
    {
        CurrentValue = _value;
    }

    public override void Build(RectTransform _el_tf, VTUI_SectionStruct _section)
    {
        SectionObj = _section;

        ElementTF = _el_tf;//Здесь личный элемент

        ElementTF.gameObject.GetComponent<ColorPicker>().RegisterHandler(ChangeColorHandler);
    }

    void ChangeColorHandler(Color _color)
    {
        // Any color change fixes the value at 1, so the section treats it as changed whenever the
        // default for this slot is not 1.
        CurrentValue = 1;//Чтобы наверняка был вызов BuyButton
        CurrentColor = _color;
        SectionObj.IntHandler();
    }

    public Color GetColor()
    {
        return CurrentColor;
    }


}

public class VTUI_SectionStruct
{
    string Name;
    VTUI_Element[] Elements;
    Transform[] CamerasPositions;

    /// <summary>
    /// Compared index by index with the element values, so it needs at least one entry per element.
    /// </summary>
    List<int> DefaultValues;

    RectTransform ContainerTF;
    Text TitleLabel;
    Text BuyButtonLabel;
    GameObject BuyButtonGO;

    Func<int[], float> GeneralHandler;

    VTUI_ColorPicker ColorPicker;

    public VTUI_SectionStruct(string _title, VTUI_Element[] _elements, string[] _cameras_names, int[] _def_values, Func<int[], float> _handler, bool _reload = false)
    {
        Name = _title;
        Elements = _elements;
        GeneralHandler = _handler;

        DefaultValues = new List<int>(_def_values);

        // Passing true for _reload keeps the current camera set when the page is rebuilt.
        if (!_reload)
        {//Сделано для того, чтобы при обновлении страницы камеры не соскакивали. Проблема была в том, что страница обновляже по таймеру, и начинала путаться с камерами, дергаясь.
            RT_UIController.Instance.CameraControl.SetVisTunCamerasSet(_cameras_names);
        }
    }

    public void Build(RectTransform _pattern_tf)
    {
        // The pattern is turned on only while it is copied and turned off again at the end of
        // Build.
        _pattern_tf.gameObject.SetActiveRecursively(true);

        ContainerTF = HelpUI.DuplicateTF(_pattern_tf);
        TitleLabel = HelpUI.ChildTxt(ContainerTF, "Title");
        TitleLabel.text = Name;

        BuyButtonGO = ContainerTF.Find("BottomButtons").Find("BuyButton").gameObject;
        BuyButtonLabel = HelpUI.ChildTxt(BuyButtonGO.transform, "Text");

        RectTransform _switcher_tf = HelpUI.ChildRTF(ContainerTF, "Switcher");
        RectTransform _color_picker_tf = HelpUI.ChildRTF(ContainerTF, "ColorPicker");

        // Elements are stacked from the switcher template's Y, each one lowered by the height of
        // the one before it: with a start of -100 and heights of 80 and 200, they sit at -100 and
        // -180, and a third would sit at -380.
        float _indent = _switcher_tf.localPosition.y;
        for (int i = 0; i < Elements.Length; i++)
        {//Создаем необходимые элементы
            VTUI_Element _el = Elements[i];
            RectTransform _new_tf;
            if (_el.Type == VTUI_ElementType.Switcher)
            {
                _new_tf = HelpUI.DuplicateTF(_switcher_tf);
            }
            else
            {
                _new_tf = HelpUI.DuplicateTF(_color_picker_tf);
                // Only the last color-picker element is kept, and it supplies GetColorPickerColor.
                ColorPicker = (VTUI_ColorPicker)_el;
            }

            _el.Build(_new_tf, this);

            HelpUI.SetY(_new_tf, _indent);
            _indent -= _new_tf.sizeDelta.y;
        }

        // The templates inside the copied container are removed once every element has its own
        // copy.
        GameObject.Destroy(_switcher_tf.gameObject);
        GameObject.Destroy(_color_picker_tf.gameObject);

        _pattern_tf.gameObject.SetActiveRecursively(false);

        // Runs once after all elements are built, so the buy button and price start out matching
        // the default values.
        IntHandler();//Заполняет цену и видимость кнопки покупки
    }

  
    public void IntHandler()
    {//Вызывается каждый раз когда изменяется одно из текущих значений, сохраненных во всех элементах секции.
        List<int> _values = new List<int>();
        for (int i = 0; i < Elements.Length; i++)
        {
            _values.Add(Elements[i].GetValue());
        }

        bool _all_default = true;
        for (int i = 0; i < _values.Count; i++)
        {
            if (_values[i] != DefaultValues[i])
            {
                _all_default = false;
                break;
            }
        }

        if (_all_default)//Равны, установлены уже данные параметрі машинки.
        {
            VisibleBuyButton(false);

            // The handler is still called when every value is at its default, so those values are
            // applied; its cost is ignored.
            GeneralHandler(_values.ToArray());
        }
        else
        {
            VisibleBuyButton(true);

            float _cost = GeneralHandler(_values.ToArray());//Считает стоимость прямо в процессе работы, плюс применяет изменения.

            // A positive cost shows a pay caption with the gold amount; a cost of zero or less
            // shows the install caption.
            BuyButtonLabel.text = _cost > 0 ? Localiz.Native("ОПЛАТИТЬ") + "\n" + Localiz.Gold(_cost) : Localiz.Native("УСТАНОВИТЬ");
        }

    }

    public Color GetColorPickerColor()
    {
        if (ColorPicker != null)
        {
            return ColorPicker.GetColor();
        }
        else
        {
            // Red is returned when the section has no color picker.
            return Color.red;
        }
    }

    void VisibleBuyButton(bool _vis)
    {
        BuyButtonGO.SetActive(_vis);
    }

    public void Destroy()
    {
        GameObject.Destroy(ContainerTF.gameObject);
    }
}
