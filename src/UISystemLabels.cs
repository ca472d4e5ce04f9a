/*
 * Fills the race-screen and window labels with localized text when Init is called.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class UISystemLabels : MonoBehaviour
{

    public Text[] RacePanelButtonsLabels;
    public Text[] RaceInfoLabels;

    public Text IW_ContinueLabel;

    public Text SLW_Text;
    public Text FLW_Text;


    public void Init() {

        Dictionary<string, string[]> _globalSturs = Localiz.Structs;

        // Each label takes the localized entry at its own position, so every localized array must
        // hold at least as many strings as the matching label array.
        for ( int i = 0; i < RacePanelButtonsLabels.Length; i++ ) {
            RacePanelButtonsLabels[i].text = _globalSturs["RacePanelButtonsLabels"][i];
        }

        for ( int i = 0; i < RaceInfoLabels.Length; i++ ) {
            RaceInfoLabels[i].text = _globalSturs["RaceInfoLabels"][i];
        }

        IW_ContinueLabel.text = Localiz.Dict["IW_ContinueLabel"];

        // Both loading windows show the same localized loading text.
        string _loading = Localiz.Dict["LoadingLabel"];

        SLW_Text.text = _loading;
        FLW_Text.text = _loading;
    }

}
