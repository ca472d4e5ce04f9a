/*
 * Forwards an integer value to the race UI's continue-race window timer.
 */
using UnityEngine;

public class RT_ContinueRaceAnimTimer : MonoBehaviour {
    public RT_RaceUIController UIControl;

    public void ChangeTimer(int _value) {
        UIControl.ChangeContinueRaceWindowTimer(_value);
    }
}
