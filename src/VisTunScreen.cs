/*
 * Drives the car's visual tuning screen. Open reads the section chosen earlier through SetMode and
 * builds one panel into ContainerTF. Each Open*Panel method turns the car's current CarVisTunData
 * into switcher indices and builds a VTUI_SectionStruct with a handler closure. The handler
 * converts the chosen indices back into tuning data, pushes them to CC, and returns a gold price,
 * which is also kept in CurrentPrice. BuyTunHandler uses that price for the confirmation step, and
 * Close reloads the saved data through CC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Экран визуального тюнинга автомобиля.
/// </summary>
public class VisTunScreen : RT_UIBaseScreen
{
    /// <summary>
    /// Parent transform into which every section is built. Each rebuild destroys the previous
    /// section first, so only one section is present at a time.
    /// </summary>
    public RectTransform ContainerTF;

    /// <summary>
    /// Chosen by SetMode and read by Open, so SetMode has to be called before Open. It is also
    /// passed to every price calculation and UpdateVisTunData call.
    /// </summary>
    private VisTunSectionE Mode;
    /// <summary>
    /// The section currently on screen. The build closures destroy it before replacing it, and the
    /// neon and paint handlers read the picker colour from it.
    /// </summary>
    private VTUI_SectionStruct CurrentSection;
    private LoadCarsMMController CC;
    /// <summary>
    /// Written by every handler with the price it returns, so it always holds the price of the last
    /// previewed choice. BuyTunHandler reads it.
    /// </summary>
    private float CurrentPrice; // Текущая цена за визуал.

    /// <summary>
    /// Each set holds three camera names and is passed to the section for its panel. The disk and
    /// spoiler sets each reuse one of the standard names.
    /// </summary>
    private string[] StandartCamerasSet;
    private string[] SpoilersCamerasSet;
    private string[] DiskCamerasSet;
    /// <summary>
    /// Spoiler catalogue. OpenSpoilerPanel uses each entry's GroupID as the index of its group and
    /// matches ResId against the car's SpoilerID, so GroupID must equal the group's position here.
    /// </summary>
    private SpoilerGroup[] SpoilersDB;
    /// <summary>
    /// Disk catalogue. OpenDiskPanel uses each entry's GroupID as the group index and ResId as the
    /// value stored in WheelData.DiskID, so GroupID must match the group's position in this array.
    /// </summary>
    private DiskGroup[] DiskDB;


    protected override void Build()
    {
        // Assigned before base.Build, so anything in base.Build that reads it already sees this
        // value.
        ArrayNameInLocaliz = "ShopMenuScreen";
        base.Build();
        CC = UIC.CC;

        StandartCamerasSet = new string[]
        {
            "VTC_SS_1",
            "VTC_SS_2",
            "VTC_SS_3"
        };

        DiskCamerasSet = new string[]
        {
            "VTC_D_1",
            "VTC_D_2",
            "VTC_SS_3"
        };

        SpoilersCamerasSet = new string[]
        {
            "VTC_SP_1",
            "VTC_SP_2",
            "VTC_SS_1"
        };

        DiskDB = new DiskGroup[]
        {
            new DiskGroup("Shtamp", new DiskInfo[]
            {
                new DiskInfo("K1", 2.5f,  25,   0), new DiskInfo("K2", 3.9f,  23,   0),
                new DiskInfo("K3", 5.5f,  24,   0), new DiskInfo("K4", 7.3f,  26,   0),
                new DiskInfo("K5", 8.7f,  27,   0)
            }),

            new DiskGroup("Space", new DiskInfo[]
            {
                new DiskInfo("K1", 4.2f,  22,   1), new DiskInfo("K2", 6.7f,  6,    1),
                new DiskInfo("K3", 8.5f,  2,    1), new DiskInfo("K4", 10.3f, 8,    1),
                new DiskInfo("K5", 14.3f, 3,    1), new DiskInfo("K6", 17.7f, 16,   1)
            }),

            new DiskGroup("Edge", new DiskInfo[]
            {
                new DiskInfo("K1", 6.3f,  9,    2), new DiskInfo("K2", 8.7f,  17,   2),
                new DiskInfo("K3", 11.5f, 4,    2), new DiskInfo("K4", 13.4f, 11,   2),
                new DiskInfo("K5", 18.2f, 14,   2), new DiskInfo("K6", 22.4f, 13,   2)
            }),

            new DiskGroup("Energy", new DiskInfo[]
            {
                new DiskInfo("K1", 5.5f,  12,   3), new DiskInfo("K2", 8.3f,  15,   3),
                new DiskInfo("K3", 11.4f, 19,   3), new DiskInfo("K4", 15.7f, 28,   3),
                new DiskInfo("K5", 19.3f, 21,   3), new DiskInfo("K6", 24.8f, 10,   3)
            }),

            new DiskGroup("Midnight", new DiskInfo[]
            {
                new DiskInfo("K1", 17.7f, 1,    4), new DiskInfo("K2", 22.5f, 20,   4),
                new DiskInfo("K3", 29.6f, 5,   4),  new DiskInfo("K4", 36.9f, 18,   4),
                new DiskInfo("K5", 42.1f, 7,    4)
            })
        };

        SpoilersDB = new SpoilerGroup[]
        {
            new SpoilerGroup("Spirit", new SpoilerInfo[]
            {
                new SpoilerInfo("K1", 2.15f, 4,  0), new SpoilerInfo("K2", 4.35f, 3,    0),
                new SpoilerInfo("K3", 7.3f,  5,  0), new SpoilerInfo("K4", 12.1f, 6,    0),
                new SpoilerInfo("GTR-R34", 14f, 15,  0)
            }),

            new SpoilerGroup("Pursuit", new SpoilerInfo[]
            {
                new SpoilerInfo("K1", 6f,   7,  1), new SpoilerInfo("K2", 8.5f, 1,  1),
                new SpoilerInfo("K3", 9f,   14, 1), new SpoilerInfo("K4", 13.7f, 10, 1),
                new SpoilerInfo("K5", 16.5f,8,  1), new SpoilerInfo("K6", 22.3f, 2,  1)
            }),

            new SpoilerGroup("Burnout", new SpoilerInfo[]
            {
                new SpoilerInfo("K1", 8.6f, 13, 2), new SpoilerInfo("K2", 13f, 9,   2),
                new SpoilerInfo("K3", 18.2f, 12,2), new SpoilerInfo("K4", 23.5f, 0, 2),
                new SpoilerInfo("K5", 27.4f,11, 2)
            })
        };
    }

    /// <summary>
    /// Открыть окно.
    /// </summary>
    public override void Open()
    {
        // The base opens first, and then the panel for the current Mode is built. A Mode outside
        // these cases builds no section.
        base.Open();

        switch (Mode)
        {
            case VisTunSectionE.BodyKits:
                OpenBodyKitsPanel();
                break;
            case VisTunSectionE.Disks:
                OpenDiskPanel();
                break;
            case VisTunSectionE.Neon:
                OpenNeonPanel();
                break;
            case VisTunSectionE.Paint:
                OpenPaintPanel();
                break;
            case VisTunSectionE.Spoilers:
                OpenSpoilerPanel();
                break;
            case VisTunSectionE.Suspension:
                OpenSuspPanel();
                break;
        }

        // Close shows these again, so the two calls stay paired.
        UIC.HideUOfferNotification();
        UIC.DayTaskUI.HideSideButton();
    }

    /// <summary>
    /// Установить текущий режим.
    /// </summary>
    /// <param name="_mode"></param>
    public void SetMode(VisTunSectionE _mode)
    {
        Mode = _mode;
    }

    /// <summary>
    /// Обновить цену.
    /// </summary>
    /// <param name="_price"></param>
    private void UpdateTunPrice(float _price)
    {
        // Sets the same field that the handlers write directly.
        CurrentPrice = _price;
    }

    /// <summary>
    /// Открыть панель изменения опции Body Kits.
    /// </summary>
    private void OpenBodyKitsPanel()
    {
        CarVisTunData _vd = CC.GetVisTunData();

        // Switcher index 0 is the factory body and index n is kit number n, so the stored
        // BodyKitID is shifted by one. For example, BodyKitID 2 selects index 3, labelled "обвес
        // №3".
        int[] _default_values = new int[]
        {
            _vd.BodyKitID + 1
        };

        // Same array as the defaults. The handler replaces it with the newest selection.
        int[] _cur_values = _default_values;

        int _bk_count = CC.GetBodyKitsCount();

        List<string> _names = new List<string>();
        _names.Add(Localiz.Native("заводской"));
        // The list gets one factory entry plus _bk_count - 1 kit entries, so it holds _bk_count
        // options in total.
        for (int i = 0; i < _bk_count - 1; i++)
        {
            _names.Add(Localiz.Native("обвес №") + (i + 1));
        }

        // Declared before the build closure so the closure captures the variable. The handler is
        // assigned below before the first build, so the section receives the real handler.
        Func<int[], float> _handler = null;

        Action _build_bodykit_section = () =>
        {
            if (CurrentSection != null)
            {
                CurrentSection.Destroy();
            }

            VTUI_SectionStruct _ss_bk = new VTUI_SectionStruct(Localiz.Native("ОБВЕСЫ"),
                new VTUI_Element[]
                {
                new VTUI_Switcher(Localiz.Native("Кузов:"), _names.ToArray(), _cur_values[0])
                }, StandartCamerasSet, _default_values, _handler);

            _ss_bk.Build(ContainerTF);

            CurrentSection = _ss_bk;
        };

        _handler = (int[] _values) =>
        {
            // The price depends on the chosen index, so the factory option is priced with index 0.
            float _price = BalanceDB.CalculatePriceForVisualTuning(CC.GetCurrentCarBasePrice(),
                                                                   Mode, _values[0]);
            // Undoes the shift of one, so index 0 stores BodyKitID -1.
            _vd.BodyKitID = _values[0] - 1;
            CC.UpdateVisTunData(_vd, Mode);

            _cur_values = _values;

            CurrentPrice = _price;
            return _price;
        };

        _build_bodykit_section();
    }

    /// <summary>
    /// Открыть панель изменения опции Diks.
    /// </summary>
    private void OpenDiskPanel()
    {
        CarVisTunData _vd = CC.GetVisTunData();

        int _cur_r = _vd.WheelData.WheelRadius;
        int _cur_d = _vd.WheelData.DiskID;
        // The third switcher stores the reversed tyre type, and the handler reverses it again with
        // 2 - index. For example, TyreType 0 is shown at index 2, and index 2 saves TyreType 0.
        int _cur_t = (2 - _vd.WheelData.TyreType);

        List<string> _sets = new List<string>();
        List<string[]> _models = new List<string[]>();
        int[] _default_values = null;

        for (int i = 0; i < DiskDB.Length; i++)
        {
            DiskGroup _dp = DiskDB[i];
            _sets.Add(_dp.Name);

            string[] _gr_models = new string[_dp.SpList.Length];

            for (int j = 0; j < _dp.SpList.Length; j++)
            {
                DiskInfo _di = _dp.SpList[j];

                // The default selection comes from the catalogue entry whose ResId matches the
                // car's DiskID. Its GroupID picks the set, and its position j picks the model.
                if (_cur_d == _di.ResId)
                {
                    _default_values = new int[]
                        {
                            _di.GroupID,
                            j,
                            _cur_t
                        };
                }

                _gr_models[j] = _di.Name;
            }

            _models.Add(_gr_models);
        }

        string[] _radiuses = new string[3];
        // The labels run from the car's current radius upward in steps of one. For example,
        // WheelRadius 17 gives R17, R18 and R19. The chosen index is saved as TyreType, not as a
        // radius.
        for (int i = 0; i < 3; i++)
        {
            _radiuses[i] = "R" + (i + _cur_r).ToString();
        }

        int[] _cur_values = _default_values;

        Func<int[], float> _handler = null;

        // False only for the first build. It is set to true after each section is built, so every
        // rebuild triggered by the handler passes true.
        bool _reload = false;

        Action _build_disk_section = () =>
        {
            if (CurrentSection != null)
            {
                CurrentSection.Destroy();
            }

            VTUI_SectionStruct _ss_d = new VTUI_SectionStruct(Localiz.Native("ДИСКИ"),
                new VTUI_Element[]
                {
                    new VTUI_Switcher(Localiz.Native("Набор:"), _sets.ToArray(), _cur_values[0]),
                    new VTUI_Switcher(Localiz.Native("Модель:"), _models[_cur_values[0]], _cur_values[1]),
                    new VTUI_Switcher(Localiz.Native("Радиус:"), _radiuses, _cur_values[2])
                }, DiskCamerasSet, _default_values, _handler, _reload);

            _reload = true;

            _ss_d.Build(ContainerTF);

            CurrentSection = _ss_d;
        };

        _handler = (int[] _values) =>
        {
            // When the set changes, the model index is reset to 0 and the section is rebuilt.
            // _cur_values and _values are the same array here, so the reset also applies to the
            // price and disk lookup below, which then use the first model of the new set.
            if (_values[0] != _cur_values[0])
            {
                _cur_values = _values;
                _cur_values[1] = 0;

                _build_disk_section();
            }

            // The price depends on the set only, as the set index plus one, so every model in a
            // set costs the same.
            float _price = BalanceDB.CalculatePriceForVisualTuning(CC.GetCurrentCarBasePrice(),
                                                                   Mode, _values[0] + 1);

            _cur_values = _values;
            int _disk_id = DiskDB[_values[0]].SpList[_values[1]].ResId;
            int _tyre_id = 2 - _values[2];

            _vd.WheelData.DiskID = _disk_id;
            _vd.WheelData.TyreType = _tyre_id;

            CC.UpdateVisTunData(_vd, Mode);

            CurrentPrice = _price;
            return _price;
        };

        _build_disk_section();
    }

    /// <summary>
    /// Открыть панель изменения опции Neon.
    /// </summary>
    private void OpenNeonPanel()
    {
        CarVisTunData _vd = CC.GetVisTunData();

        int[] _default_values = new int[]
        {
            (int)_vd.NeonType, 0
        };

        int[] _cur_values = _default_values;

        // The index is cast straight to NeonTypeE, so the order of these labels must follow that
        // enum's values. Index 0, with no neon, is also priced with 0.
        List<string> _names = new List<string>() { Localiz.Native("без неона"), Localiz.Native("простой"), Localiz.Native("пульсация") };

        Func<int[], float> _handler = null;

        Action _build_neon_section = () =>
        {
            if (CurrentSection != null)
            {
                CurrentSection.Destroy();
            }

            VTUI_SectionStruct _ss_n = new VTUI_SectionStruct(Localiz.Native("НЕОН"),
                new VTUI_Element[]
                {
                    new VTUI_Switcher(Localiz.Native("Тип:"), _names.ToArray(), _cur_values[0]),
                    new VTUI_ColorPicker(0)
                }, StandartCamerasSet, _default_values, _handler);

            _ss_n.Build(ContainerTF);

            CurrentSection = _ss_n;
        };

        _handler = (int[] _values) =>
        {
            float _price = BalanceDB.CalculatePriceForVisualTuning(CC.GetCurrentCarBasePrice(),
                                                                   Mode, _values[0]);
            _vd.NeonType = (NeonTypeE)_values[0];

            // The second value is 1 only when the colour picker reports a change. In that case the
            // colour is read from the section on screen.
            if (_values[1] == 1)
            {
                _vd.NeonColor = CurrentSection.GetColorPickerColor();
            }

            CC.UpdateVisTunData(_vd, Mode);

            _cur_values = _values;

            CurrentPrice = _price;
            return _price;
        };

        _build_neon_section();
    }

    /// <summary>
    /// Открыть панель изменения опции Suspension.
    /// </summary>
    private void OpenSuspPanel()
    {
        CarVisTunData _vd = CC.GetVisTunData();

        List<string> _susp_range = new List<string>();

        float _susp_min = _vd.SuspLimits.MinDistance;
        // The span between the limits. Dividing it by 10 gives the step for the 11 labels.
        float _susp_span = _vd.SuspLimits.MaxDistance - _susp_min;

        int _parts_count = 10;

        int _cur_id = -1;
        float _last_diff = -1f;
        float _cur_part = _vd.SuspDistance;

        // Labels show (min + step * i) * 100 rounded to centimetres. For example, limits 0.1 and
        // 0.3 give a step of 0.02, and i = 5 gives "20см".
        float _step = _susp_span / _parts_count;
        for (int i = 0; i < _parts_count + 1; i++)
        {
            float _part = _susp_min + _step * i;
            float _range = (i * 0.1f);

            // SuspDistance is treated as a 0 to 1 fraction and compared with i * 0.1 to find the
            // nearest label. For example, 0.47 selects i = 5. Because the comparison is strict, a
            // tie keeps the lower index.
            if (_last_diff == -1f || Mathf.Abs(_range - _cur_part) < _last_diff)
            {
                _cur_id = i;
                _last_diff = Mathf.Abs(_range - _cur_part);
            }

            string _label = (Mathf.RoundToInt(_part * 100f)).ToString() + Localiz.Native("см");
            _susp_range.Add(_label);
        }

        int[] _default_values = new int[]
        {
            _cur_id
        };

        int[] _cur_values = _default_values;

        Func<int[], float> _handler = null;

        Action _build_susp_section = () =>
        {
            if (CurrentSection != null)
            {
                CurrentSection.Destroy();
            }

            VTUI_SectionStruct _ss_s = new VTUI_SectionStruct(Localiz.Native("ЗАНИЖЕНИЕ"),
                new VTUI_Element[]
                {
                    new VTUI_Switcher(Localiz.Native("Длина пружин:"), _susp_range.ToArray(), _cur_values[0])
                }, StandartCamerasSet, _default_values, _handler);

            _ss_s.Build(ContainerTF);

            CurrentSection = _ss_s;
        };

        _handler = (int[] _values) =>
        {
            // Every ride height costs the same, since the price is always requested with index 0.
            float _price = BalanceDB.CalculatePriceForVisualTuning(CC.GetCurrentCarBasePrice(),
                                                                   Mode, 0);

            // Saves the fraction that matches the chosen index, the inverse of the nearest-label
            // search above.
            _vd.SuspDistance = _values[0] * 0.1f;
            CC.UpdateVisTunData(_vd, Mode);

            _cur_values = _values;

            CurrentPrice = _price;
            return _price;
        };

        _build_susp_section();
    }

    /// <summary>
    /// Открыть панель изменения опции Spoilers.
    /// </summary>
    private void OpenSpoilerPanel()
    {
        CarVisTunData _vd = CC.GetVisTunData();

        int _cid = _vd.SpoilerID;
        float _cl = _vd.SpoilerLength;
        // A stored length of 0 is read as 100%.
        if (_cl == 0f)
        {
            _cl = 1f;
        }

        List<string> _length_range = new List<string>();

        float _length_min = 0.7f;

        int _cur_id = -1;
        float _last_diff = -1f;
        float _cur_part = _cl;

        int _parts_count = 6;
        // Seven options from 70% to 130% in steps of 10%. The nearest one to the stored length
        // becomes the default. For example, a length of 1 selects index 3, labelled "100%".
        for (int i = 0; i < _parts_count + 1; i++)
        {
            float _range = _length_min + (i * 0.1f);

            if (_last_diff == -1f || Mathf.Abs(_range - _cur_part) < _last_diff)
            {
                _cur_id = i;
                _last_diff = Mathf.Abs(_range - _cur_part);
            }

            string _perc = (Mathf.RoundToInt(_range * 100)).ToString() + "%";
            _length_range.Add(_perc);
        }

        List<string> _sets = new List<string>();
        List<string[]> _models = new List<string[]>();
        int[] _default_values = null;

        for (int i = 0; i < SpoilersDB.Length; i++)
        {
            SpoilerGroup _sp = SpoilersDB[i];
            _sets.Add(_sp.Name);

            string[] _gr_models = new string[_sp.SpList.Length + 1];
            // Model index 0 means no spoiler, so catalogue entry j - 1 sits at model index j.
            _gr_models[0] = Localiz.Native("без спойлера");

            for (int j = 1; j < _sp.SpList.Length + 1; j++)
            {
                SpoilerInfo _info = _sp.SpList[j - 1];

                // Для дефолтного значения.
                if (_cid != -1)
                {
                    if (_cid == _info.ResId)
                    {
                        _default_values = new int[]
                         {
                            _info.GroupID,
                            j,
                            _cur_id
                         };
                    }
                }
                else
                {
                    // When the car has no spoiler (SpoilerID -1), the default is the first set
                    // with no model, keeping the current length index.
                    if (_default_values == null)
                    {
                        _default_values = new int[]
                         {
                            0,
                            0,
                            _cur_id
                         };
                    }
                }

                _gr_models[j] = _info.Name;
            }

            _models.Add(_gr_models);
        }

        int[] _cur_values = _default_values;

        Func<int[], float> _handler = null;

        // Для обновления камеры.
        bool _reload = false;

        Action _build_section = () =>
        {
            if (CurrentSection != null)
            {
                CurrentSection.Destroy();
            }

            VTUI_SectionStruct _ss_s = new VTUI_SectionStruct(Localiz.Native("СПОЙЛЕР"),
                new VTUI_Element[]
                {
                    new VTUI_Switcher(Localiz.Native("Набор:"), _sets.ToArray(), _cur_values[0]),
                    new VTUI_Switcher(Localiz.Native("Модель:"), _models[_cur_values[0]], _cur_values[1]),
                    new VTUI_Switcher(Localiz.Native("Длина:"), _length_range.ToArray(), _cur_values[2]),
                }, SpoilersCamerasSet, _default_values, _handler, _reload);

            _reload = true;

            _ss_s.Build(ContainerTF);

            CurrentSection = _ss_s;
        };

        _handler = (int[] _values) =>
        {
            if (_values[0] != _cur_values[0])
            {
                _cur_values = _values;
                // When the set changes, the model resets to 1, the first real spoiler of the new
                // set, rather than to the no-spoiler option. It then rebuilds. Because the arrays
                // are shared, the lookup below also sees index 1.
                _cur_values[1] = 1;

                _build_section();
            }

            float _price = BalanceDB.CalculatePriceForVisualTuning(CC.GetCurrentCarBasePrice(),
                                                                   Mode, _values[0] + 1);
            // Choosing no spoiler is free, while every model in a set costs the price of set index
            // plus one.
            if (_values[1] == 0)
            {
                _price = 0f;
            }

            _cur_values = _values;

            int _id;
            // Converts the length index back to a factor. For example, index 3 gives 0.7 + 0.3 =
            // 1.0.
            float _length = 0.7f + _values[2] * 0.1f;
            if (_values[1] > 0)
            {
                _id = SpoilersDB[_values[0]].SpList[_values[1] - 1].ResId;
            }
            else
            {
                _id = -1;
            }

            _vd.SpoilerID = _id;
            _vd.SpoilerLength = _length;
            // Height is always reset to 1 whenever a spoiler choice is applied.
            _vd.SpoilerHeight = 1f;

            CC.UpdateVisTunData(_vd, Mode);

            CurrentPrice = _price;
            return _price;
        };

        _build_section();
    }

    /// <summary>
    /// Открыть панель изменения опции Paint.
    /// </summary>
    private void OpenPaintPanel()
    {
        CarVisTunData _vd = CC.GetVisTunData();

        // A single value, set to 1 by the colour picker when the colour changes. It starts at 0,
        // so the car's current colour is left untouched.
        int[] _default_values = new int[]
        {
            0
        };

        int[] _cur_values = _default_values;

        Func<int[], float> _handler = null;

        Action _build_paint_section = () =>
        {
            if (CurrentSection != null)
            {
                CurrentSection.Destroy();
            }

            VTUI_SectionStruct _ss_p = new VTUI_SectionStruct(Localiz.Native("ПОКРАСКА"),
                new VTUI_Element[]
                {
                    new VTUI_ColorPicker(0)
                }, StandartCamerasSet, _default_values, _handler);

            _ss_p.Build(ContainerTF);

            CurrentSection = _ss_p;
        };

        _handler = (int[] _values) =>
        {
            // Paint has one flat price for the car, requested with index 0.
            float _price = BalanceDB.CalculatePriceForVisualTuning(CC.GetCurrentCarBasePrice(),
                                                                   Mode, 0);

            if (_values[0] == 1)
            {
                _vd.BodyColor = CurrentSection.GetColorPickerColor();
            }

            CC.UpdateVisTunData(_vd, Mode);

            _cur_values = _values;

            CurrentPrice = _price;
            return _price;
        };

        _build_paint_section();
    }

    /// <summary>
    /// Смена камеры.
    /// </summary>
    public void ChangeCameraHandler()
    {
        UIC.CameraControl.NextVisTunCamera();
    }

    /// <summary>
    /// Обработчик покупки визуального тюнинга.
    /// </summary>
    public void BuyTunHandler()
    {
        // The lambda reads CurrentPrice when the confirmation fires, not when it is registered.
        // Any preview made before confirming therefore changes the charged amount.
        GC.EventControl.RegisteredHandler = () => GC.BuyVisTun(CurrentPrice);

        string _caption = string.Empty;

        // A free configuration, such as removing the spoiler, gets a wording with no price.
        if (CurrentPrice > 0f)
        {
            _caption = string.Format(Localiz.Native("Вы действительно хотите приобрести эту конфигурацию за {0}?"), 
                                                    Localiz.Gold(CurrentPrice));
        }
        else
        {
            _caption = string.Format(Localiz.Native("Вы действительно хотите установить эту конфигурацию?"));
        }

        GC.NewUIControl.OpenConfirmationWindow(string.Empty, _caption,
                                          0f, false, false, "CW_WindowDefaultButtons");
    }

    protected override void Localize()
    {
        base.Localize();
    }

    public override void Close()
    {
        // CurrentSection is used without a null check, so Close expects Open to have built a
        // section first.
        CurrentSection.Destroy();
        CurrentSection = null;
        // The handlers pushed every preview into CC through UpdateVisTunData. On close, the saved
        // visual data is loaded back through CC.
        CC.LoadSavedVisTunData();

        base.Close();
        UIC.ShowUOfferNotification();
        UIC.DayTaskUI.ShowSideButton();
    }
}
