/*
 * Gives the object a Button and adds a pointer-click entry to its EventTrigger, reusing one if
 * already present. A click plays a UI sound from the garage sound controller when scene index 0 is
 * loaded and from the race sound controller otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RT_InteractiveButton : MonoBehaviour
{
    public ButtonTypeE Type;

    void Start()
    {
        gameObject.AddComponent<Button>();

        EventTrigger.Entry _trigger_entry = new EventTrigger.Entry();
        _trigger_entry.eventID = EventTriggerType.PointerClick;

        _trigger_entry.callback.AddListener(delegate { PlaySound(); });

        EventTrigger _trigger = gameObject.GetComponent<EventTrigger>();

        if (_trigger == null)
        {
            _trigger = gameObject.AddComponent<EventTrigger>();
        }

        _trigger.triggers.Add(_trigger_entry);

    }


    void PlaySound()
    {
        if (Application.loadedLevel == 0)
            GameObject.FindObjectOfType<GarageSoundController>().PlayUIClick();
        else
            GameObject.FindObjectOfType<RT_RaceSoundController>().PlayUIClick();
    }
}
