/*
 * Shows story-race progress: the player's current location, how many places remain to the next
 * one, the next boss, and how the current car compares with the rival ahead. Open reads the global
 * race position and derives every figure from it, using 200 places per location and 1000 places
 * for the whole race. When the position reaches 0 the race is won: the boss panel shows a
 * congratulation and StartStoryRaceHandler does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoryRaceScreen : RT_UIBaseScreen
{
    public Image CurrenLocationBackground;
    public Text CurrentLocationLabel;
    public Text CountToNextLocationTitleLabel;
    public Text CountToNextLocationLabel;
    public Text CurrentUserPlaceLabel;
    public Text NextBossTitleLabel;
    public Text NextBossNameLabel;
    public Image NextBossPhoto;
    public Text CurrentCarName;

    public GameObject UserCarScoreBlock;
    public GameObject RecommendedScoreBlock;

    public Text CompareSignLabel;//Знак сравнения показателей персонажа и рекомендуемого.

    public Text CarPercentageDamageLabel;
    public Image FullCarStateLine;
    public Image CarPercentageDamageLine;//Состояние машины

    public GameObject UpgradeButtonGO;
    public Text CurrentPercentageProgressLabel;

    /// <summary>
    /// Set by Open when the position is 0; StartStoryRaceHandler reads it to block any further boss
    /// race.
    /// </summary>
    public bool GameEnd;

    protected override void Build()
    {
        ArrayNameInLocaliz = "StoryRaceScreen";
        base.Build();
    }

    public override void Open()
    {
        base.Open();

        int _user_place = (int)GC.Data.GlobalRacePosition;
        // Places left before the next location, 200 per location: 450 gives 50, and an exact
        // multiple such as 400 gives 200 instead of 0. Position 0 stays 0.
        int _count_to_location = _user_place % 200;
        if (_count_to_location == 0 && _user_place > 0)
        {
            _count_to_location = 200;
        }

        // The rival is the boss ten places ahead; the first value of its data is used as the
        // recommended score.
        int _enemy_cr = BalanceDB.CalculateRivalInformation(_user_place - 10)[0];
        ELocation _user_location = (ELocation)BalanceDB.GetLastLocationByUserPlace(_user_place);

        FillCarDamageAndCompareCR(UIC.CC.GetCurrentCarHealthState(), UIC.CC.GetCurrentCarDamagesTypes(), UIC.CC.GetCurrentCarScore(), _enemy_cr);

        CurrenLocationBackground.sprite = (Sprite)Resources.Load("story_menu_l_" + _user_location.ToString().ToLower(), typeof(Sprite));
        CurrentLocationLabel.text = Localiz.Structs["Locations"][(int)_user_location].ToUpper();
        CountToNextLocationLabel.text = _count_to_location.ToString();
        // In the City location the count labels are hidden.
        if (_user_location == ELocation.City)
        {
            CountToNextLocationLabel.gameObject.SetActive(false);
            CountToNextLocationTitleLabel.gameObject.SetActive(false);
        }

        GameEnd = _user_place == 0;
        int _out_user_place = _user_place;
        if (GameEnd)
        {
            // Position 0 is shown as first place.
            _out_user_place = 1;
        }
        // Progress over 1000 places: position 750 gives 25%, and position 0 gives 100%.
        CurrentPercentageProgressLabel.text = (Mathf.RoundToInt((1 - (float)_user_place / 1000) * 100)).ToString() + "%";
        CurrentUserPlaceLabel.text = _out_user_place.ToString();

        if (!GameEnd)
        {
            NextBossPhoto.sprite = HelpUI.GetBossPhoto(_user_place - 10);
            string _boss_name = Localiz.GetBossName(_user_place - 10);
            // Boss names longer than 15 characters are cut to their first 15.
            if (_boss_name.Length > 15)
            {
                _boss_name = _boss_name.Substring(0, 15);
            }
            NextBossNameLabel.text = _boss_name;
        }
        else
        {
            NextBossTitleLabel.text = Localiz.Native("ПОЗДРАВЛЯЕМ!");
            NextBossNameLabel.text = Localiz.Native("ВЫ ЛИДЕР ГОНКИ!");
            NextBossPhoto.gameObject.SetActive(false);
        }

        CurrentCarName.text = UIC.CC.GetCurrentCarName().ToUpper();

        UIC.CameraControl.ChangeCamera(ECameraType.MainMenuCamera);
    }

    protected override void Localize()
    {
        string[] _struct = Localiz.Structs[ArrayNameInLocaliz];
        for (int i = 0; i < LabelsForLocalize.Length; i++)
        {
            string _text = _struct[i];
            // Labels 0 to 3 and 7 onward are upper-cased, while labels 4 to 6 keep the case of the
            // localized text. The struct needs at least as many entries as LabelsForLocalize.
            if (i <= 3 || i >= 7)//Для первых нескольких и остальных.
            {
                _text = _text.ToUpper();
            }

            LabelsForLocalize[i].text = _text;
        }
    }

    public void FillCarDamageAndCompareCR(float _health, DamageTypeE _damage_type, float _cur_cr, float _recomend_cr)
    {
        int _out_health = Mathf.RoundToInt(_health * 100);
        int _out_cur_cr = Mathf.RoundToInt(_cur_cr);
        int _out_recommend_cr = Mathf.RoundToInt(_recomend_cr);
        // The difficulty is taken from the difference of the rounded scores: 20 or more is Easy, 0
        // to 19 is Normal, -19 to -1 is Hard, and -20 or less is Impossible. For example, 105.4
        // against 120 gives 105 - 120 = -15, which is Hard.
        int _dif = _out_cur_cr - _out_recommend_cr;

        // The comparison sign uses the unrounded scores, so equal scores show ">".
        bool _recom_better = _recomend_cr > _cur_cr;

        EStoryRaceDifficult _sr_difficult;
        if (_dif >= 20)
        {
            _sr_difficult = EStoryRaceDifficult.Easy;
        }
        else
        if (_dif >= 0)
        {
            _sr_difficult = EStoryRaceDifficult.Normal;
        }
        else
        if (_dif > -20)
        {
            _sr_difficult = EStoryRaceDifficult.Hard;
        }
        else
        {
            _sr_difficult = EStoryRaceDifficult.Impossible;
        }

        CompareSignLabel.text = _recom_better ? "<" : ">";

        HelpUI.FillScoreBlock(_out_cur_cr, UserCarScoreBlock, _sr_difficult);
        // The recommended block is always styled as Easy; only the player's block shows the
        // computed difficulty.
        HelpUI.FillScoreBlock(_out_recommend_cr, RecommendedScoreBlock, EStoryRaceDifficult.Easy);

        // Health is a fraction from 0 to 1; 0.734 fills the bar to that fraction and shows "73%".
        CarPercentageDamageLine.fillAmount = _health;
        CarPercentageDamageLabel.text = _out_health.ToString() + "%";
        CarPercentageDamageLine.color = (Color)HelpUI.GetCarHealthColor(_damage_type);

        // The upgrade button is hidden when the car matches or beats the rival.
        if (_sr_difficult == EStoryRaceDifficult.Easy || _sr_difficult == EStoryRaceDifficult.Normal)
        {
            UpgradeButtonGO.SetActiveRecursively(false);
        }
    }

    public void StartStoryRaceHandler()
    {
        if (GameEnd)
        {
            return;
        }

        UIC.GC.RacesDB.LoadRace(RaceType.Boss, -1);
    }

    public void UpgradeCarHandler()
    {
        UIC.OpenScreen(EUIScreen.Garage);
    }
}
