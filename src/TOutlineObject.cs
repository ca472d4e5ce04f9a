/*
 * Shows or hides a UI Image outline through Enable and Disable, which switch both the GameObject
 * and its Image; Update turns the object back off if something activates it while hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TOutlineObject : MonoBehaviour
{
    private bool IsEnabled = false;
    private Image ImageComp;

    ///////////////////////////////// интерфейс активации ////////////////////////////
    public void Enable()
    {
        IsEnabled = true;
        base.gameObject.active = true;
        if (ImageComp == null)
        {
            // Looked up on first use, since there is no Awake or Start here.
            ImageComp = base.gameObject.GetComponent<Image>();
        }
        ImageComp.enabled = true;
    }

    public void Disable()
    {
        IsEnabled = false;
        base.gameObject.active = false;
        if (ImageComp == null)
        {
            ImageComp = base.gameObject.GetComponent<Image>();
        }
        ImageComp.enabled = false;
    }

    public void Update()
    {
        if (base.gameObject.active && !this.IsEnabled)
        {
            base.gameObject.active = false;
        }
    }
}
