/*
 * Loads the language tables from Resources once, in Init, into static dictionaries and lists, then
 * serves lookups and builds display strings for game text. Init must run before any other member,
 * because every lookup reads the collections it fills. GetStoryTasksList loads its table on each
 * call but still depends on the language folder that Init sets. Money, Gold, RP, Time and Distance
 * format the numbers used by the prize, race-task and day-task builders. FillTaskDescription fills
 * the placeholder templates that the accept-window and current-task texts choose by task type,
 * while girl, boss, enemy and story lookups build their keys from fixed prefixes and suffixes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localiz
{

    /// <summary>
    /// Text by row ID from the dictionary table; keys such as "MoneySign", "GoldSign",
    /// "RaceDistancePostfix" and the "CH_"-prefixed character names are read by the methods below.
    /// </summary>
    public static Dictionary<string, string> Dict;                    //Dictionary
    /// <summary>
    /// Each value is the row's text split on commas, so one row yields an array read by position,
    /// as RaceResults is read with [0] and [1].
    /// </summary>
    public static Dictionary<string, string[]> Structs;              	// Structures Словарь спец. структур
    /// <summary>
    /// Holds every girls-table row whose ID contains none of MEET, WIN or LOSE, so the name and
    /// bonus rows read as "Girl_&lt;id&gt;_Name" and "Girl_&lt;type&gt;_Bonus" end up here.
    /// </summary>
    public static Dictionary<string, string> GirlsNames;            //Словарь имён девушек
    /// <summary>
    /// Story rows keyed by ID, each holding one to three phrases; the scene lookups match keys that
    /// start with "&lt;raceId&gt;_BEFORE" or "&lt;raceId&gt;_AFTER".
    /// </summary>
    public static Dictionary<string, string[]> StoryData;             // Story Об. сюжета
    /// <summary>
    /// Phrase pools filled by Init from girls-table IDs containing MEET, WIN or LOSE, from which
    /// GetRandomGirlPhrase draws.
    /// </summary>
    public static List<string> GirlsMeetPhrases;
    public static List<string> GirlsWinPhrases;
    public static List<string> GirlsLosePhrases;
    /// <summary>
    /// Whole row lists kept so lookups can search them by ID with Find.
    /// </summary>
    private static List<LBossNamesData> BossesNames;
    private static List<LEnemiesNamesData> EnemiesNames;
    private static List<LTableTutorialData> TutorialData;
    private static GameController GameControl;
    private static bool Initialized;
    private static string CurrentLanguage;

    public static void Init(GameController _game_c)
    {
        if (Initialized)
            return;
        // Set before any table is loaded, so a second call never rebuilds or refills the
        // collections.
        Initialized = true;
        // The language name is the Resources subfolder that starts every table path below, e.g.
        // "Russian/LTableDict".
        CurrentLanguage = "Russian";
        if (Application.systemLanguage == SystemLanguage.Russian)
            CurrentLanguage = "Russian";
        Dict = new Dictionary<string, string>();
        Structs = new Dictionary<string, string[]>();
        GirlsNames = new Dictionary<string, string>();
        StoryData = new Dictionary<string, string[]>();
        GirlsMeetPhrases = new List<string>();
        GirlsWinPhrases = new List<string>();
        GirlsLosePhrases = new List<string>();
        // Each cast expects the asset at that path to be of the named table type, and its
        // dataArray is read right after.
        var table_dict = (LTableDict)Resources.Load(CurrentLanguage + "/LTableDict", typeof(LTableDict));
        var table_structs = (LTableStructs)Resources.Load(CurrentLanguage + "/LTableStructs", typeof(LTableStructs));
        var table_girls = (LTableGirls)Resources.Load(CurrentLanguage + "/LTableGirls", typeof(LTableGirls));
        var table_story = (LTableStory)Resources.Load(CurrentLanguage + "/LTableStory", typeof(LTableStory));
        var table_bosses_names = (LBossNames)Resources.Load(CurrentLanguage + "/LBossNames", typeof(LBossNames));
        var table_enemies_names = (LEnemiesNames)Resources.Load(CurrentLanguage + "/LEnemiesNames", typeof(LEnemiesNames));
        var table_tutorial = (LTableTutorial)Resources.Load(CurrentLanguage + "/LTableTutorial", typeof(LTableTutorial));
        var dict = table_dict.dataArray;
        var structs = table_structs.dataArray;
        var girls = table_girls.dataArray;    
        var story_data = table_story.dataArray;
        BossesNames = new List<LBossNamesData>(table_bosses_names.dataArray);
        TutorialData = new List<LTableTutorialData>(table_tutorial.dataArray);
        EnemiesNames = new List<LEnemiesNamesData>(table_enemies_names.dataArray);
        // Dictionary.Add throws on a repeated key, so IDs must be unique within each table.
        for (int i = 0; i < dict.Length; i++)
        {
            Dict.Add(dict[i].ID, dict[i].Text);
        }
        for (int i = 0; i < structs.Length; i++)
        {
            // Splits on the single comma character: "A,B" becomes ["A","B"], so an entry cannot
            // keep a comma inside one element.
            Structs.Add(structs[i].ID, structs[i].Text.Split(","[0]));                     // spliter 1
        }

        for (int i = 0; i < story_data.Length; i++)
        {
            var lst = new List<string>();
            var sd = story_data[i];
            // Phrase1 is always kept, and Phrase2 and Phrase3 are dropped when they hold "-", so a
            // row of "Hi", "-", "-" stores a one-element array.
            lst.Add(sd.Phrase1);
            if (sd.Phrase2 != "-")
                lst.Add(sd.Phrase2);
            if (sd.Phrase3 != "-")
                lst.Add(sd.Phrase3);
            StoryData.Add(story_data[i].ID, lst.ToArray());
        }

        for (int i = 0; i < girls.Length; i++)
        {
            var id = girls[i].ID;
            var phrase = girls[i].Text;
            // The checks run MEET, then WIN, then LOSE and stop at the first match, so an ID
            // containing both MEET and WIN counts only as a meet phrase.
            if (id.Contains("MEET"))
            {
                GirlsMeetPhrases.Add(phrase);
                continue;
            }
            if (id.Contains("WIN"))
            {
                GirlsWinPhrases.Add(phrase);
                continue;
            }
            if (id.Contains("LOSE"))
            {
                GirlsLosePhrases.Add(phrase);
                continue;
            }
            // Every other row is stored under its own ID, and a repeated ID throws here.
            GirlsNames.Add(id, phrase);
        }

        // Assigned through the indexer after the table load, so this list replaces any "Advices"
        // row from the structs table instead of throwing on a duplicate key.
        Structs["Advices"] = (new string[]
        {

            "Побитая машина едет хуже. Не забывай чинить её почаще!",
            "Не хватает золота? Посети раздел «Магазин»!",
            "Не можешь обогнать босса? Попробуй прокачать свою машину!",
            "Прокаченные параметры «Управляемость» и «Торможение» позволят тебе избежать большинства аварий.",
            "Совершай опасные обгоны, чтобы пополнить шкалу нитро.",
            "Выполнение всех заданий подряд позволит увеличить твой множитель очков в быстрой гонке.",
            "Обрати внимание на временные предложения – они содержат очень хорошие автомобили и кучу бабла по низкой цене.",
            "Не можешь определиться, что именно купить? Раздел «Пакеты» в магазине содержит всего понемногу.",
            "Любая покупка в магазине навсегда отключит рекламу.",
            "Не забудь заценить другие наши игры!",
            "Нравится игра? Оставь отзыв в гугл плей!",
            "Есть что сказать? Пообщайся с разработчиками в группе ВК.",
            "Разблокируй всех трех механиков и езди на одной машине, пока остальные в ремонте.",
            "Ты заработаешь золото за выполнение ежедневных заданий и обгон боссов. Однако, если его все-равно недостаточно, ты можешь посетить раздел «Магазин».",
            "Сын маминой подруги полностью прошел эту игру.",
            "Твоя цель – занять первое место в гонке. Не все способны на это, точнее не каждый может это сделать.",
            "Продвигайся по сюжету, чтобы узнать новые подробности похищения Лии.",
            "Не забывай про тормоза!",
            "Размер имеет значение. На маленьких машинах проще маневрировать сквозь трафик.",
            "Пополняй шкалу нитро - это самый лучший способ справиться с боссом.",
            "Держи минимум две машины в гараже - одну для заработка денег, другую для продвижения в гонке.",
            "Не удается обогнать босса? Не сдавайся, попробуй прокачать машину.",
            "Дорогие машины выгоднее покупать за золото.",
            "Любая покупка навсегда выключает рекламу.",
            "Ты получаешь бонус Х3 к награде за первую гонку в день.",
            "Хочешь узнать больше о персонажах? Дополнительные сюжетные ветки доступны в игре РУССКИЙ ВОДЯТЕЛ.",
            "Выполняй ежедневные задания. Говорят, Васёк Организатор стал миллионером именно так.",
            "Врезался? Не беда, ты всегда можешь продолжить гонку за просмотр рекламы или золото.",
            "Настоящий гонщик беспокоится о стиле так же как и о скорости. Посети меню визуального тюнинга!",
            "Столкновения на низкой скорости не фатальны, но отталкивают машины трафика. Можешь использовать этот трюк, чтобы освободить полосу во время выполнения заданий в гонке на деньги.",
            "Хочешь заработать миллион в игровой валюте? Займи первое место в Гонке Мира!",
            "Победитель гонки получит миллион и всемирную славу! Чего же ты ждешь?",
            "Медленно продвигаешься в игре? Возможно стоит разблокировать закрытую локацию в режиме гонки на деньги?",
            "На одной тачке далеко не уедешь. Не забывай вовремя менять машины.",
            "Хочешь стать одним из боссов в нашей следующей игре? Присоединяйся к сообществу ВК!",
            "Обгоняй боссов и стань первым!",
            "Первое место - заветная цель каждого настоящего гонщика.",
            "А кто говорил что будет просто? Только лучшие способны обогнать тысячу соперников.",
            "Победи в гонке! Утри нос Слепому!",
            "Обгон каждого противника на шаг приближает тебя к желанной победе в Гонке Мира!",
            "Читай советы! В них полно полезной информации.",
            "Почаще заходи в игру, иначе тебя обгонят!"
        });
    }

    /// <summary>
    /// Unlike the other tables, this one is loaded from Resources on every call, and its array is
    /// returned directly without being cached.
    /// </summary>
    public static LStoryTasksData[] GetStoryTasksList()
    {
        var table_tasks = (LStoryTasks)Resources.Load(CurrentLanguage + "/LStoryTasks", typeof(LStoryTasks));
        return table_tasks.dataArray;
    }

    public static string GetEnemyName(int _place)
    {
        // Enemy rows are matched on an integer ID equal to the given place.
        var enemy = EnemiesNames.Find(_e => _e.ID == _place);
        return enemy.Name;
    }
    public static string GetRandomGirlPhrase(GirlPhraseTypeE _type)
    {
        List<string> list;
        // Any type other than Meet or Win falls through to the lose phrases.
        if (_type == GirlPhraseTypeE.Meet)
            list = GirlsMeetPhrases;
        else if (_type == GirlPhraseTypeE.Win)
            list = GirlsWinPhrases;
        else
            list = GirlsLosePhrases;
        // The int overload's upper bound is exclusive, so every index in the list can be chosen;
        // the chosen list must hold at least one phrase.
        var index = UnityEngine.Random.RandomRange(0, list.Count);
        return list[index];
    }

    public static string GetLocalizeRacePrizeCosts(float[] _prize_money, float[] _prize_rp, int _rivals_count)
    {
        string prizes_money_str = string.Empty;
        string prizes_rp_str = string.Empty;
        // Shows one prize per finishing place, up to three: 1 rival gives 2 prizes and 5 rivals
        // give 3. Both arrays need at least that many entries.
        var prizes_count = Mathf.Min(3, _rivals_count + 1);
        for (int i = 0; i < prizes_count; i = i + 1)
        {
            string separator;
            // The last prize gets no separator, so two prizes read "A / B".
            if (i + 1 == prizes_count)
                separator = string.Empty;
            else
                separator = " / ";
            // Money expects thousands, hence the division: 15000 becomes 15 and is shown as "15K"
            // plus the money sign. TrimStart with an empty array removes leading white space.
            prizes_money_str += Money(_prize_money[i] / 1000f).TrimStart(new char[] { });
            prizes_money_str += separator;
            prizes_rp_str += RP(_prize_rp[i]).TrimStart(new char[] { });
            prizes_rp_str += separator;
        }
        // The money line and the RP line are stacked with a newline between them.
        return prizes_money_str + "\n" + prizes_rp_str;
    }

    public static string GetLocalizeRaceDistance(int _lap_count, float _dist)
    {
        // Total distance is laps times one lap's length: 3 laps of 1.5 give 4.5. It is shown with
        // at most two decimals, followed by the Dict postfix, in parentheses after a leading
        // space.
        _dist = _lap_count * _dist;
        return string.Format(" ({0:##.##}{1})", _dist, Dict["RaceDistancePostfix"]);
    }

    public static string GetLocalizeRaceResultLabel(bool _win, bool _success)
    {
        // A win takes the first RaceResults entry, a non-win success the second, and neither gives
        // an empty string.
        string restult = string.Empty;
        if (_win)
            restult = Structs["RaceResults"][0];
        else if (_success)
            restult = Structs["RaceResults"][1];
        return restult;
    }

    public static string GetStoryCharacterName(string _ch_name)
    {
        // Character names are stored in Dict under a "CH_" prefix, and a name absent from the
        // table makes the indexer throw.
        var id = "CH_" + _ch_name;
        return Dict[id];
    }

    public static bool IsExistStorySceneForThisRace(int _race_id, bool _before)
    {
        // IndexOf == 0 is a prefix test, so for race 5 a key beginning "5_BEFORE" matches but one
        // beginning "15_BEFORE" does not, because there the match sits at index 1.
        var index = new List<string>(StoryData.Keys).FindIndex(_s => _s.IndexOf(_race_id.ToString() + "_" + (_before?"BEFORE":"AFTER")) == 0);
        return index != -1;
    }

    public static LTableTutorialData GetTutorialStepInfo(TStepE _step)
    {
        // Tutorial rows are keyed by the step's enum name as text.
        return TutorialData.Find(_l => _l.ID == _step.ToString());
    }

    public static string GetBossName(int _id)
    {
        // The boss row is found by the tens of the given ID, since integer division turns 37 into
        // "3"; this variant upper-cases the name.
        return BossesNames.Find(_b => _b.ID == (_id / 10).ToString()).Name.ToUpper();
    }

    public static string GetNormalCaseBossName(int _id)
    {
        // Same lookup as GetBossName, but the name keeps its stored case.
        return BossesNames.Find(_b => _b.ID == (_id / 10).ToString()).Name;
    }

    public static Dictionary<string, List<string>> GetStorySceneDataForThisRace(int _race_id, bool _before)
    {
        // Gathers every phrase set for the race under its story key, using the same prefix rule as
        // IsExistStorySceneForThisRace; each value is a new list copied from the stored array.
        var result = new Dictionary<string, List<string>>();
        foreach (KeyValuePair<string, string[]> pair in StoryData)
        {
            var key = pair.Key;
            if (key.IndexOf(_race_id.ToString() + "_" + (_before ? "BEFORE" : "AFTER")) == 0)
            {
                result.Add(key, new List<string>(pair.Value));
            }
        }
        return result;
    }

    public static string GetGirlName(string _id)
    {
        // An id of "3" reads the key "Girl_3_Name", and the result is upper-cased.
        var d_id = "Girl_" + _id + "_Name";
        return GirlsNames[d_id].ToUpper();
    }

    public static string GetGirlBonus(GirlInfo _info)
    {
        var bonus_type = _info.BonusType;
        // The key uses the enum name, e.g. "Girl_Beauty_Bonus". Non-Beauty texts carry a {0} that
        // is filled with BonusValue, while Beauty text is used as stored.
        var bonus = GirlsNames["Girl_" + bonus_type.ToString() + "_Bonus"];
        if (bonus_type != GirlBonusType.Beauty)
        {
            bonus = string.Format(bonus, _info.BonusValue);
        }
        return bonus.ToUpper();

    }

    /// <summary>
    /// _price is in thousands. Without _whole_number, 250 gives "250K", 25 gives "25.0K" trimmed to
    /// "25K", and 12.5 gives "12.5K". Below 10, or with _whole_number set, the full amount is
    /// grouped by spaces, so 2.5 becomes 2500 and is shown as "2 500".
    /// </summary>
    public static string Money(float _price, bool _whole_number = false)
    {
        string result = string.Empty;
        string sign = Dict["MoneySign"];
        if (_price >= 100 && !_whole_number)// 100-999.9K
            result = _price.ToString("0K");
        else if (_price >= 10 && !_whole_number) // 10-99.9K
            result = _price.ToString("0.0K");
        else // 1-10K
            result = (string.Format("{0:### ### ###}", _price * 1000f));
        // Drops the zero decimal left by the "0.0K" format, turning "40.0K" into "40K".
        result = result.Replace(".0", string.Empty);
        // Under the grouped pattern zero formats to spaces only, so "0" is put in its place.
        if (string.IsNullOrEmpty(result.Trim(new char[] { ' ' })))
            result = "0";
        result += " " + sign;
        // Strips the leading spaces that the grouped pattern leaves before short numbers.
        return result.TrimStart(new char[] { ' ' });
    }

    /// <summary>
    /// Follows the same scheme as Money, with no whole-K step at 100 and a two-group pattern: 15
    /// gives "15K" and 1.25 gives "1 250".
    /// </summary>
    public static string Gold(float _price)
    {
        string result = string.Empty;
        string sign = Dict["GoldSign"];
        if (_price >= 10) // 10-99.9K
            result = _price.ToString("0.0K");
        else // 1-10K
            result = (string.Format("{0:### ###}", _price * 1000f));
        result = result.Replace(".0", string.Empty);
        if (string.IsNullOrEmpty(result.Trim(new char[] {' '})))
            result = "0";
        result += " " + sign;
        return result.TrimStart(new char[] { ' ' });
    }

    public static string Time(float _time)
    {
        // The time is rounded to whole seconds first, so 125.4 gives 2 minutes and 5 seconds, shown
        // as "02:05", and 119.6 gives "02:00".
        int quantity_sec = Mathf.RoundToInt(_time) % 60;
        int quantity_min = Mathf.RoundToInt(_time) / 60;
        string result = string.Empty;
        // Hours appear only past 60 minutes: 3725 seconds is 62 minutes and shows as "01:02:05",
        // while exactly 3600 shows as "60:00".
        if (quantity_min > 60)
        {
            int quantity_hour = quantity_min / 60;
            quantity_min = quantity_min % 60;
            result = (string.Format("{0:00}:{1:00}:{2:00}", quantity_hour, quantity_min, quantity_sec));
        }
        else
        {
            result = (string.Format("{0:00}:{1:00}", quantity_min, quantity_sec));
        }
        return result;
    }

    public static string RP(float _rp)
    {
        var rp = _rp / 1000f;
        // Divides by a thousand and places the one-decimal value between the literal R and K of
        // the custom format, so 1500 becomes "R1.5K".
        return rp.ToString("R0.0K");
    }

    public static string Distance(float _distance)
    {
        // Rounds to whole metres and appends the metre suffix: 123.6 gives "124м".
        return Mathf.RoundToInt(_distance) + "м";
    }

    public static string GetTaskShortName(ERoadTaskType _type)
    {
        // The map is rebuilt on every call. A task type missing from it makes the indexer throw,
        // and None maps to an empty string.
        var dict = new Dictionary<ERoadTaskType, string>();
        dict.Add(ERoadTaskType.AchieveAverageSpeed, "средняя скорость");
        dict.Add(ERoadTaskType.DontBrake, "отказ тормозов");
        dict.Add(ERoadTaskType.FollowCheckpoints, "чекпоинты");
        dict.Add(ERoadTaskType.None, string.Empty);
        dict.Add(ERoadTaskType.OvertakeSomeCars, "обгоны");
        dict.Add(ERoadTaskType.StickCentralLanes, "по центру");
        dict.Add(ERoadTaskType.StickOppositeLanes, "по двум полосам");
        dict.Add(ERoadTaskType.TimeAttack, "на время");
        return dict[_type];
    }

    public static string GetAcceptWindowTaskInformation(RaceTaskData _data)
    {
        var dict = new Dictionary<ERoadTaskType, string>();
        // Placeholder positions follow the argument order FillTaskDescription uses per type: speed
        // then distance, overtakes then distance, and distance then time.
        dict.Add(ERoadTaskType.AchieveAverageSpeed, "Финишируй со средней скоростью >{0}км/ч через {1}");
        dict.Add(ERoadTaskType.DontBrake, "Не нажимай на тормоз {0}");
        dict.Add(ERoadTaskType.FollowCheckpoints, "Не пропусти ни одного чекпоинта за {0}");
        dict.Add(ERoadTaskType.None, string.Empty);
        dict.Add(ERoadTaskType.OvertakeSomeCars, "Выполни {0} обгонов за {1}");
        dict.Add(ERoadTaskType.StickCentralLanes, "Едь по центру {0}");
        dict.Add(ERoadTaskType.StickOppositeLanes, "Едь по двум полосам {0}");
        dict.Add(ERoadTaskType.TimeAttack, "Проедь {0} за {1}");
        return FillTaskDescription(_data, dict[_data.Type]);
    }

    private static string FillTaskDescription(RaceTaskData _data, string _str)
    {
        // Every template receives the remaining distance, and the switch decides which extra value
        // goes where.
        string distance_str = Distance(_data.GetDistanceToEnd());
        switch (_data.Type)
        {
            case ERoadTaskType.AchieveAverageSpeed:
                {
                    // The cast requires the data object to be the subtype that matches its Type.
                    var task = ((RaceTaskAverageSpeed)_data);
                    _str = string.Format(_str, task.NeccessarySpeed, distance_str);
                }
                break;
            case ERoadTaskType.TimeAttack:
                {
                    var task = ((RaceTaskTimeAttack)_data);
                    // Shows the time left, the limit minus the elapsed timer, formatted by Time.
                    _str = string.Format(_str, distance_str, Time(task.TimeLimit - task.Timer));
                }
                break;
            case ERoadTaskType.OvertakeSomeCars:
                {
                    var task = ((RaceTaskOvertake)_data);
                    // Shows the overtakes still needed: with 10 required and 4 done, it shows 6.
                    _str = string.Format(_str, task.OvertakesCount - task.OvertakedCars, distance_str);
                }
                break;
            default:
                // The remaining types use only {0}, the distance, and for None the empty template
                // stays empty.
                _str = string.Format(_str, distance_str);
                break;
        }
        return _str;
    }

    /// <summary>
    /// Returns a fixed title line followed by the short name of the given task type.
    /// </summary>
    public static List<string> GetNextTaskInformation(ERoadTaskType _type)
    {
        return new List<string>()
        {
            "СЛЕДУЮЩЕЕ ЗАДАНИЕ:",
            GetTaskShortName(_type)
        };
    }

    public static string GetLocalizedDayTaskName(DayTaskData _data)
    {
        var str = string.Empty;
        // Picks the Russian plural form of "race": 1 takes one form, 2 to 4 another, and
        // everything else, including 0 and 5 upward, the third. A count of 3 gives "гонки".
        Func<int, string> get_races_str = delegate (int _count)
        {
            var races_str = "гонок";
            if (_count == 1)
                races_str = "гонку";
            else if (_count > 1 && _count < 5)
                races_str = "гонки";
            return races_str;
        };
        switch(_data.Type)
        {
            case DayTaskTypeE.BeatGrindRaceRecord:
                str = string.Format("Улучши рекорд ({0}) в гонке на деньги", _data.GrindRaceRecord);
                break;
            case DayTaskTypeE.DoXRoadTasks:
                var tasks_str = "заданий";
                // The same three-way plural rule, applied to the word for task with NecessaryValue
                // as the count.
                if (_data.NecessaryValue == 1)
                    tasks_str = "задание";
                else if (_data.NecessaryValue > 1 && _data.NecessaryValue < 5)
                    tasks_str = "задания";
                str = string.Format("Выполни <b>{0}</b> {1} \"{2}\"", _data.NecessaryValue, tasks_str, GetTaskShortName(_data.RoadTaskType));
                break;
            case DayTaskTypeE.FinishXRaces:
                str = string.Format("Проедь <b>{0}</b> {1}", _data.NecessaryValue, get_races_str(_data.NecessaryValue));
                break;
            case DayTaskTypeE.FinishXRacesByYCar:
                // Falls back to the car's own name field when no Russian name is set.
                var car_and_rus_name = string.IsNullOrEmpty(_data.NecessaryCarRusName) ? _data.NecessaryCar : _data.NecessaryCarRusName;
                str = string.Format("Проедь <b>{0}</b> {1} на \"{2}\"", _data.NecessaryValue, get_races_str(_data.NecessaryValue), car_and_rus_name);
                break;
            case DayTaskTypeE.OvertakeXEnemies:
                var enemies_str = "противников";
                // Only two forms are used here: exactly 1 versus any other count.
                if (_data.NecessaryValue == 1)
                    enemies_str = "противника";
                str = string.Format("Обгони <b>{0}</b> {1}", _data.NecessaryValue, enemies_str);
                break;
            case DayTaskTypeE.RepairCar:
                str = "Отремонтируй любое авто";
                break;
        }
        // Day-task types without a case return an empty string.
        return str;
    }

    public static List<string>[] GetCurrentTaskInformation(RaceTaskData _data)
    {
        var heading = new List<string>();
        var status = new List<string>();
        var dict = new Dictionary<ERoadTaskType, string>();
        dict.Add(ERoadTaskType.AchieveAverageSpeed, "Финишируй со средней ск-ю >{0}км/ч через {1}");
        dict.Add(ERoadTaskType.DontBrake, "Не нажимай на тормоз ещё {0}");
        dict.Add(ERoadTaskType.FollowCheckpoints, "Едь по чекопинтам ещё {0}");
        dict.Add(ERoadTaskType.None, string.Empty);
        dict.Add(ERoadTaskType.OvertakeSomeCars, "Выполни ещё {0} обгонов за {1}");
        dict.Add(ERoadTaskType.StickCentralLanes, "Едь по центру ещё {0}");
        dict.Add(ERoadTaskType.StickOppositeLanes, "Едь по двум полосам ещё {0}");
        dict.Add(ERoadTaskType.TimeAttack, "Проедь ещё {0} за {1}");
        heading.Add("ТЕКУЩЕЕ ЗАДАНИЕ:");
        // The heading holds a title line plus the filled template, and these "ещё" templates
        // phrase the values as amounts still remaining.
        heading.Add(FillTaskDescription(_data, dict[_data.Type]));

        // Only three task types report progress, and for the rest the status list stays empty.
        switch (_data.Type)
        {
            case ERoadTaskType.AchieveAverageSpeed:
                status.Add("Средняя скорость:");
                status.Add(((RaceTaskAverageSpeed)_data).AverageSpeed.ToString("0.0") + "км/ч");
                break;
            case ERoadTaskType.FollowCheckpoints:
                status.Add("Пройдено чекпоинтов:");
                status.Add(((RaceTaskFollowCheckpoints)_data).PassedCheckpointsCount + "/" + ((RaceTaskFollowCheckpoints)_data).TotalCheckpointsCount);
                break;
            case ERoadTaskType.OvertakeSomeCars:
                status.Add("Выполнено обгонов:");
                status.Add(((RaceTaskOvertake)_data).OvertakedCars + "/" + ((RaceTaskOvertake)_data).OvertakesCount);
                break;
        }
        // Index 0 holds the heading lines and index 1 holds the status lines.
        return new List<string>[] { heading, status };
    }

    /// <summary>
    /// Each story task has three texts: Short, with a line break, for compact display; Long, for
    /// detail; and any other localization type, as a completed-task line.
    /// </summary>
    public static string GetStoryTaskText(StoryTaskData _data, StoryTaskLocalizTypeE _ltype)
    {
        var result = string.Empty;
        switch (_data.Type)
        {
            case StoryTaskTypeE.BuyCar:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = "Купи новую\nмашину";
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = "Купи новую машину. Любую, на свой вкус.";
                else
                    result = "Ты купил новую машину.";
                break;
            case StoryTaskTypeE.BuyVisuals:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = "Прокачай\nстиль машины";
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = "Сделай машину круче. Поменяй что-либо из этого на свой вкус: обвес, спойлер, диски, цвет, неон, занижение.";
                else
                    result = "Ты прокачал внешний вид своего авто.";
                break;
            case StoryTaskTypeE.DoCloseCalls:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = string.Format("Выполни\n{0} обгонов", _data.TaskValue);
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = string.Format("Выполни <b>{0}</b> опасных обгонов машин трафика за один заезд в любом режиме.", _data.TaskValue);
                else
                    result = string.Format("Ты выполнил {0} обгонов машин трафика за одну гонку.", _data.TaskValue);
                break;
            case StoryTaskTypeE.OvertakeBoss:
                // TaskValue is used twice: its tens select the boss row, and the whole value is
                // the place to reach. With 37, boss row "3" is named and place 37 is asked for.
                var boss_name = GetBossName(_data.TaskValue);
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = string.Format("Обгони босса\n<size=13>{0}</size>", GetNormalCaseBossName(_data.TaskValue));
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = string.Format("Обгони босса <b>{0}</b> в сюжетной гонке.\nЗайми {1} место.", boss_name, _data.TaskValue);
                else
                    result = string.Format("Ты обогнал {0}.", boss_name);
                break;
            case StoryTaskTypeE.ReachPoints:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = string.Format("Набери\n{0} очков", _data.TaskValue);
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = string.Format("Набери {0} очков за один заезд в режиме гонки на деньги.", _data.TaskValue);
                else
                    result = "Ты набрал нужное количество очков в режиме гонки на деньги.";
                break;
            case StoryTaskTypeE.ReachPosition:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = string.Format("Достигни\n{0} позиции", _data.TaskValue);
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = string.Format("Достигни {0} позиции в режиме сюжетной гонки.", _data.TaskValue);
                else
                    result = "Ты достиг нужной позиции в режиме сюжетной гонки.";
                break;
            case StoryTaskTypeE.ReachSpeed:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = string.Format("Разгонись до\n{0} км/ч", _data.TaskValue);
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = string.Format("Разгонись до {0} км/ч. Используй нитро в режиме сюжетной гонки.", _data.TaskValue);
                else
                    result = string.Format("Ты разогнался до {0} км/ч", _data.TaskValue);
                break;
            case StoryTaskTypeE.TuneAnyCarBraking:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = "Прокачай\nтормоза";
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = "Прокачай тормозную систему своей машины.";
                else
                    result = "Ты прокачал тормозную систему.";
                break;
            case StoryTaskTypeE.TuneAnyCarControl:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = "Прокачай\nуправляемость";
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = "Улучши управляемость своего авто.";
                else
                    result = "Ты прокачал управляемость.";
                break;
            case StoryTaskTypeE.TuneAnyCarSpeed:
                if (_ltype == StoryTaskLocalizTypeE.Short)
                    result = "Прокачай\nмакс.скорость";
                else if (_ltype == StoryTaskLocalizTypeE.Long)
                    result = "Прокачай максимальную скорость своего авто.";
                else
                    result = "Ты прокачал максимальную скорость.";
                break;
        }
        return result;
    }

    #region New version
    public static string Native(string _s)
    {
        // Returns the text unchanged.
        return _s;
    }

    public static string UserLevel(int _level)
    {
        // Appends a literal L, so level 12 gives "12L".
        return string.Format("{0}L", _level);
    }
    #endregion
}
