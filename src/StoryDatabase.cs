/*
 * Shows story dialogue one phrase at a time through a tagged UI pattern object. Init caches the
 * labels and images under that object and builds the map from character IDs to CharactersE.
 * MakeStoryScene builds a StoryScene from localized data, loads one sprite per character and shows
 * the first entry. NextStep advances until the entries run out, and EndCurrentScene hides the
 * pattern, runs the end handler and clears the scene state. Characters whose enum name contains
 * "Real" appear in person; all others appear in a phone layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One phrase of a scene together with the character who says it.
/// </summary>
public class StoryEntry
{
    public CharactersE Character;
    public string Text;

    public StoryEntry(CharactersE _ch, string _text)
    {
        Character = _ch;
        Text = _text;
    }
}

public class StoryDatabase : MonoBehaviour
{
    GameObject StoryPatternGO;

    RectTransform RealAppearContainer;
    RectTransform PhoneContainer;

    Text BackChNameLabel;
    Text BackPhraseLabel;

    Image RealPhoto;
    Image PhonePhoto;
    Text PhoneChNameLabel;
    Text PhoneOnlineLabel;

    Text ContinueButtonLabel;

    Dictionary<CharactersE, Sprite> CurrentSceneSprites;
    StoryScene CurrentScene;
    int CurrentSceneEntry;
    Action CurrentSceneEndHandler;

    bool GarageMode;
    UIController GarageUI;

    /// <summary>
    /// Keys are the third underscore-separated part of a story entry ID.
    /// </summary>
    Dictionary<string, CharactersE> ConvertChIDToNameDict;

    /// <summary>
    /// On scene index 0 it returns before caching anything, so the other methods depend on Init
    /// having run in a later scene.
    /// </summary>
    public void Init()
    {
        if (Application.loadedLevel == 0)
        {
            return;
        }

        ConvertChIDToNameDict = new Dictionary<string, CharactersE>();
        ConvertChIDToNameDict.Add("ANIME", CharactersE.Anime);
        ConvertChIDToNameDict.Add("BADGUY", CharactersE.BadGuy);
        ConvertChIDToNameDict.Add("BLIND", CharactersE.Blind);
        ConvertChIDToNameDict.Add("BLINDREAL", CharactersE.BlindReal);
        ConvertChIDToNameDict.Add("BRO", CharactersE.Bro);
        ConvertChIDToNameDict.Add("BROREAL", CharactersE.BroReal);
        ConvertChIDToNameDict.Add("DAN", CharactersE.Danil);
        ConvertChIDToNameDict.Add("KRIS", CharactersE.Kris);
        ConvertChIDToNameDict.Add("KRISREAL", CharactersE.KrisReal);
        ConvertChIDToNameDict.Add("LIA", CharactersE.Lia);
        ConvertChIDToNameDict.Add("MAX", CharactersE.Max);
        ConvertChIDToNameDict.Add("MUT", CharactersE.Mute);
        ConvertChIDToNameDict.Add("VASYA", CharactersE.Vasya);

        // Each lookup is by tag and child name; a missing child makes Find return null and the
        // following .gameObject access throw.
        StoryPatternGO = GameObject.FindGameObjectWithTag("StoryPattern");

        PhoneContainer = StoryPatternGO.transform.Find("Phone").gameObject.GetComponent<RectTransform>();
        RealAppearContainer = StoryPatternGO.transform.Find("Real").gameObject.GetComponent<RectTransform>();

        RealPhoto = RealAppearContainer.Find("PersonPhoto").gameObject.GetComponent<Image>();
        PhonePhoto = PhoneContainer.Find("PersonPhoto").gameObject.GetComponent<Image>();

        PhoneChNameLabel = PhoneContainer.Find("Name").gameObject.GetComponent<Text>();
        PhoneOnlineLabel = PhoneContainer.Find("Online").gameObject.GetComponent<Text>();

        RectTransform BackLine = StoryPatternGO.transform.Find("BackLine").gameObject.GetComponent<RectTransform>();
        BackChNameLabel = BackLine.Find("PersonName").gameObject.GetComponent<Text>();
        BackPhraseLabel = BackLine.Find("Phrase").gameObject.GetComponent<Text>();

        ContinueButtonLabel = BackLine.Find("PressToContinueText").gameObject.GetComponent<Text>();

        GarageMode = Application.loadedLevel == 0;
        if (GarageMode)
        {
            GarageUI = FindObjectOfType<UIController>();
        }
    }

    public bool IsExistStorySceneForThisRace(int _race_id, bool _before)
    {
        return Localiz.IsExistStorySceneForThisRace(_race_id, _before);
    }

    /// <summary>
    /// Any previous scene's sprites and entries are replaced, and the first entry is shown at once.
    /// </summary>
    public void MakeStoryScene(int _race_id, bool _before, Action _end_handler = null)
    {
        if (GarageMode)
        {
            GarageUI.PrepareUIToStoryScene();
        }

        StoryPatternGO.SetActiveRecursively(true);

        CurrentSceneSprites = new Dictionary<CharactersE, Sprite>();
        CurrentScene = new StoryScene();

        Dictionary<string, List<string>> cur_story_data = Localiz.GetStorySceneDataForThisRace(_race_id, _before);
        foreach(var _story_entry in cur_story_data)
        {
            string _story_id = _story_entry.Key;
            List<string> _text_phrases = _story_entry.Value;

            // An ID such as "S_1_KRIS" splits into S, 1 and KRIS, and KRIS maps to
            // CharactersE.Kris. An ID with fewer than three parts, or an unmapped name, throws.
            // Entries follow the dictionary's enumeration order.
            string[] _parse = _story_id.Split('_');
            string _character = _parse[2];
            CharactersE _story_character_type = ConvertChIDToNameDict[_character];

            for (int _phrase_id = 0; _phrase_id < _text_phrases.Count; _phrase_id++)
            {
                StoryEntry _new_entry = new StoryEntry(_story_character_type, _text_phrases[_phrase_id]);
                CurrentScene.Entries.Add(_new_entry);
            }
        }

        for(int i = 0; i < CurrentScene.Entries.Count; i++)
        {
            StoryEntry _entry = CurrentScene.Entries[i];

            // Each character's sprite is loaded only once. In-person characters use fixed file
            // names under characters_sprite; the rest use their lowercased enum name, so Anime
            // loads StoryPhotos/anime.
            if(!CurrentSceneSprites.ContainsKey(_entry.Character))
            {
                if (_entry.Character.ToString().Contains("Real"))
                {
                    string _path = string.Empty;
                    switch (_entry.Character)
                    {
                        case CharactersE.BlindReal:
                            _path = "blind";
                            break;
                        case CharactersE.BroReal:
                            _path = "dikii";
                            break;
                        case CharactersE.KrisReal:
                            _path = "kris";
                            break;
                    }
                    CurrentSceneSprites.Add(_entry.Character, Resources.Load("characters_sprite/" + _path, typeof(Sprite)) as Sprite);
                }
                else
                {
                    CurrentSceneSprites.Add(_entry.Character, Resources.Load("StoryPhotos/" + _entry.Character.ToString().ToLower(), typeof(Sprite)) as Sprite);
                }
            }
        }

        // A scene with no entries throws here, because entry 0 does not exist.
        CurrentSceneEntry = 0;
        CurrentSceneEndHandler = _end_handler;

        FillStoryEntry(CurrentScene.Entries[CurrentSceneEntry]);
    }

    /// <summary>
    /// For in-person characters, "Real" is stripped for the name lookup, so KrisReal shows Kris's
    /// name. The phone layout also shows the online text and puts each word of the name on its own
    /// line.
    /// </summary>
    void FillStoryEntry(StoryEntry _entry)
    {
        string _char_name = _entry.Character.ToString();
        bool _phone_mode = !_char_name.Contains("Real");

        if(!_phone_mode)
        {
            _char_name = _char_name.Replace("Real", string.Empty);
        }

        BackChNameLabel.text = Localiz.GetStoryCharacterName(_char_name).ToUpper();
        BackPhraseLabel.text = _entry.Text;

        ContinueButtonLabel.text = Localiz.Native("нажми для продолжения");

        Sprite _sprite = CurrentSceneSprites[_entry.Character];

        if (_phone_mode)
        {
            RealAppearContainer.gameObject.SetActiveRecursively(false);
            PhoneContainer.gameObject.SetActiveRecursively(true);

            PhonePhoto.sprite = _sprite;
            PhoneOnlineLabel.text = Localiz.Dict["StoryOnline"];

            PhoneChNameLabel.text = Localiz.GetStoryCharacterName(_char_name).Replace(" ", "\n").ToUpper();
        }
        else                // таки вживую
        {
            PhoneContainer.gameObject.SetActiveRecursively(false);
            RealAppearContainer.gameObject.SetActiveRecursively(true);

            RealPhoto.sprite = _sprite;
        }
    }

    /// <summary>
    /// Becomes false once EndCurrentScene clears CurrentScene.
    /// </summary>
    public bool isNextStepAvailable()
    {
        return CurrentScene != null && CurrentSceneEntry < CurrentScene.Entries.Count;
    }

    /// <summary>
    /// With 3 entries, the first two calls show entries 1 and 2 and the third call ends the scene.
    /// </summary>
    public void NextStep()
    {
        CurrentSceneEntry++;
        if (CurrentSceneEntry >= CurrentScene.Entries.Count)
        {
            EndCurrentScene();
        }
        else
        {
            FillStoryEntry(CurrentScene.Entries[CurrentSceneEntry]);
        }
    }

    /// <summary>
    /// The end handler runs after the pattern is hidden and before the scene state is cleared.
    /// </summary>
    public void EndCurrentScene()
    {
        if (GarageMode)
        {
            GarageUI.CloseStorySceneHandler();
        }

        StoryPatternGO.SetActiveRecursively(false);

        if (CurrentSceneEndHandler != null)
        {
            CurrentSceneEndHandler();
        }

        CurrentScene = null;
        CurrentSceneEndHandler = null;
        CurrentSceneSprites = null;
    }
}
