/*
 * Static helpers for the menu UI. They fill score blocks and daily-task plates through named child
 * objects, pick fixed colours by enum index, load rival photos, turn sprites into textures, clone
 * RectTransforms and raise a loading-screen camera. Init loads the two task-plate sprites once and
 * must run before FillTaskPlate. ShowLoadingScreen builds the camera on its first call, stores the
 * chosen advice in MiddleSceneData and reuses that text on later calls.
 */
using UnityEngine;
using UnityEngine.UI;

public static class HelpUI
{
    static bool Initialized = false;
    /// <summary>
    /// Index 0 is the plate for an active task and index 1 for a finished one; FillTaskPlate picks
    /// by Completed.
    /// </summary>
    static Sprite[] DayTasksPlateBackgrounds;
    public static void Init()
    {
        if (Initialized) return;
        DayTasksPlateBackgrounds = new Sprite[] { Resources.Load<Sprite>("active_task"), Resources.Load<Sprite>("finished_task") };
        Initialized = true;
    }

    public static void FillScoreBlock(int _score, GameObject _block, EStoryRaceDifficult _diff = EStoryRaceDifficult.Easy)
    {
        // The difficulty's integer value indexes these four colours directly.
        Color32[] colors = new Color32[] { new Color32(119, 211, 0, 255), new Color32(233, 188, 0, 255), new Color32(233, 101, 0, 255), new Color32(192, 0, 0, 255) };
        FillScoreBlock(_score, _block, colors[(int)_diff]);
    }
    public static void FillScoreBlock(int _score, GameObject _block, Color32 _color)
    {
        RectTransform _tf = _block.GetComponent<RectTransform>();
        _tf.Find("ScoreValue").gameObject.GetComponent<Text>().text = _score.ToString();
        _tf.Find("UnitBlock").Find("UnitTitle").gameObject.GetComponent<Text>().text = Localiz.Dict["CarRatingScoreUnit"];

        Image _img = _block.GetComponent<Image>();
        _img.color = _color;
    }

    public static Color32 GetCarHealthColor(DamageTypeE _type)
    {
        // Five colours are indexed by the damage type's integer value, so that value must lie from
        // 0 to 4.
        Color32[] colors = new Color32[] { new Color32(  0, 142, 19, 255), new Color32(104, 142, 00, 255), new Color32(140, 142, 0, 255), new Color32(142, 56, 00, 255), new Color32(142, 00, 0, 255) };
        return colors[(int)_type];
    }

    public static void FillTaskPlate(this RectTransform _tf, DayTaskData _task)
    {
        string topText = string.Empty;
        string midText = string.Empty;
        string bottomText = string.Empty;

        if (_task.Completed)
        {
            int time = DayTasksController.Instance.GetSimpleTimer();
            // RewardValue is divided by 1000 before formatting, so a stored 5000 is shown as 5.
            topText = string.Format(Localiz.Native("НАГРАДА {0} ПОЛУЧЕНА"), Localiz.Gold((float)_task.RewardValue / 1000f));
            bottomText = string.Format(Localiz.Native("Новое задание через:\n<b>{0}</b>"), Localiz.Time(time));
        }
        else 
        {
            topText = Localiz.GetLocalizedDayTaskName(_task);
            bottomText = string.Format(Localiz.Native("Награда:\n{0}"), Localiz.Gold((float)_task.RewardValue / 1000f));

            // A progress line such as 3/5 appears only for tasks that need more than one unit;
            // single-step tasks leave the middle text empty.
            if (_task.NecessaryValue > 1)
            {
                midText = string.Format(Localiz.Native("Прогресс:\n<b>{0}/{1}</b>"),
                    _task.CurrentValue,
                    _task.NecessaryValue);
            }

        }
        _tf.gameObject.GetComponent<Image>().sprite = DayTasksPlateBackgrounds[_task.Completed ? 1 : 0];
        ChildTxt(_tf, "TopText").text = topText;
        ChildTxt(_tf, "MiddleText").text = midText;
        ChildTxt(_tf, "BottomText").text = bottomText;
    }

    public static Sprite GetBossPhoto(int _boss_id)
    {
        // Integer division groups boss ids by tens, so ids 30 to 39 all load RivalsPhotos/3.
        return Resources.Load<Sprite>("RivalsPhotos/" + (_boss_id / 10).ToString());
    }

    public static Texture2D textureFromSprite(Sprite sprite)
    {
        // A sprite narrower than its texture sits inside a larger sheet, so its pixels are copied
        // into a new texture of the sprite's size. Otherwise the sprite's own texture is returned
        // directly.
        if (sprite.rect.width != sprite.texture.width) {
            Texture2D tex = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] colors = sprite.texture.GetPixels((int)sprite.textureRect.x, 
                (int)sprite.textureRect.y, 
                (int)sprite.textureRect.width,
                (int)sprite.textureRect.height);
            tex.SetPixels(colors);
            // Apply uploads the SetPixels changes; without it the new texture would not show them.
            tex.Apply();
            return tex;
        }
        else {
            return sprite.texture;
        }
    }

    public static RectTransform DuplicateTF(RectTransform _pattern_tf)
    {
        RectTransform _new_tf = GameObject.Instantiate(_pattern_tf.gameObject).GetComponent<RectTransform>();
        // Assigning parent keeps the world position, so the pattern's local position and scale are
        // copied afterwards to place the clone exactly over it.
        _new_tf.parent = _pattern_tf.parent;
        _new_tf.localPosition = _pattern_tf.localPosition;
        _new_tf.localScale = _pattern_tf.localScale;

        return _new_tf;
    }

    public static RectTransform DuplicateTFtoNewParent(RectTransform _pattern_tf, Transform _new_parent)
    {
        RectTransform _new_tf = GameObject.Instantiate(_pattern_tf.gameObject).GetComponent<RectTransform>();
        _new_tf.parent = _new_parent;
        _new_tf.localPosition = _pattern_tf.localPosition;
        _new_tf.localScale = _pattern_tf.localScale;

        return _new_tf;
    }

    public static Text ChildTxt(this Transform _tf, string _name) { return _tf.Find(_name).gameObject.GetComponent<Text>(); }
    public static RectTransform ChildRTF(Transform _tf, string _name)  {return _tf.Find(_name).gameObject.GetComponent<RectTransform>();}

    public static void SetY(RectTransform _tf, float _y)
    {
        // localPosition returns a Vector3 value, so it is changed and then written back as a
        // whole.
        Vector3 _pos = _tf.localPosition;
        _pos.y = _y;
        _tf.localPosition = _pos;
    }


    public static void ShowLoadingScreen(){
        GameObject RTcam = GameObject.Find("LoadingScreenCamera");
        string _advice = string.Empty;
        // The camera is built only when none named LoadingScreenCamera exists. The rename below
        // drops the (Clone) suffix, so the next call finds the camera and skips this block.
        if (RTcam == null) {
            foreach (Camera _cam in GameObject.FindObjectsOfType<Camera>()) {
                _cam.enabled = false;
            }

            foreach (Canvas _canvas in GameObject.FindObjectsOfType<Canvas>()) {
                if ((_canvas.gameObject.name != "CountersCanvas")) _canvas.gameObject.SetActive(false);
            }

            RTcam = GameObject.Instantiate(Resources.Load<GameObject>("LoadingScreenCamera"));
            RTcam.name = "LoadingScreenCamera";
            RTcam.transform.position = Vector3.zero;

            string[] ads = Localiz.Structs["Advices"];
            // An index other than 0 is drawn again, which favours the first advice: with four
            // entries it is picked with chance 1/4 + 3/4 · 1/4 = 7/16. The list must hold at least
            // one entry.
            int _advice_num = Random.RandomRange(0, ads.Length);
            if(_advice_num != 0) _advice_num = Random.RandomRange(0, ads.Length);
            MiddleSceneData.Advice = Localiz.Native("<b>СОВЕТ</b>: ") + ads[_advice_num];
        }
        _advice = MiddleSceneData.Advice;
        Transform waitins_tf = RTcam.transform.GetChild(0);
        waitins_tf.Find("LoadingScreenGO").gameObject.GetComponent<Animator>().Play("loading screen");
        waitins_tf.Find("Canvas").Find("AdviceText").GetComponent<Text>().text = _advice;
    }
}
