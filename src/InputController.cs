/*
 * Turns arrow buttons, a drag from a registered touch, device tilt or keyboard keys into a steer
 * value and a throttle/brake value. Init shows one control scheme's transform and finds its
 * buttons by child name. RegisterTiltTouch and UnregisterTiltTouch choose which touch the drag
 * mode follows. Update rebuilds both axes every frame, and GetSteer and GetBrake return what the
 * last Update stored.
 */
using UnityEngine;

/// <summary>
///     Input controller for handling input in game.
/// </summary>
public class InputController : MonoBehaviour
{
    /// <summary>
    /// All control schemes.
    /// </summary>
    public Transform[] ControlModesTFs;

    /// <summary>
    /// Left arrow touch button.
    /// </summary>
    private UIButton TouchLeftArrow;

    /// <summary>
    /// Right arrow touch button.
    /// </summary>
    private UIButton TouchRightArrow;

    /// <summary>
    /// Brake button.
    /// </summary>
    private UIButton[] BrakesButtons;

    /// <summary>
    /// Game control mode.
    /// </summary>
    private ControlModeE Mode;

    /// <summary>
    /// Current X axis input.
    /// </summary>
    private float CurrentXAxis;

    /// <summary>
    /// Current Y axis input.
    /// </summary>
    private float CurrentYAxis;

    /// <summary>
    /// Start X position of the tilt touch.
    /// </summary>
    private float StartTiltX;

    /// <summary>
    /// Is controler disabled.
    /// </summary>
    private bool UncontrolableMode;

    /// <summary>
    /// Finger ID of the tilt touch.
    /// </summary>
    private int TiltTouchFingerId = -1;

    /// <summary>
    /// Init the specified _mode.
    /// </summary>
    /// <param name="_mode">Control scheme.</param>
    public void Init(ControlModeE _mode)
    {
        // Set mode
        Mode = _mode;

        // _schemeTF ends up as the selected scheme's transform; if the mode's index is outside
        // ControlModesTFs it stays null and the Find calls below fail.
        Transform _schemeTF = null;

        // Enable only selected control scheme
        for (int i = 0; i < ControlModesTFs.Length; i++)
        {
            ControlModesTFs[i].gameObject.SetActive(i == (int)_mode);

            if (i == (int)_mode) _schemeTF = ControlModesTFs[i];
        }

        // Get controll elements based on control scheme
        switch (_mode)
        {
            // Only the arrow-button scheme has steering buttons to look up; the other schemes
            // steer from the drag touch or acceleration in Update.
            case ControlModeE.Default:
                TouchLeftArrow = _schemeTF.Find("LeftEventWrapper").gameObject.GetComponent<UIButton>();
                TouchRightArrow = _schemeTF.Find("RightEventWrapper").gameObject.GetComponent<UIButton>();
                break;

            default:
                break;
        }

        // Get brake button
        BrakesButtons = new UIButton[] { _schemeTF.Find("BrakeBottom").gameObject.GetComponent<UIButton>() };
    }

    /// <summary>
    /// Hide all control schemes.
    /// </summary>
    public void HideAllControlModes()
    {
        for (int i = 0; i < ControlModesTFs.Length; i++)
        {
            ControlModesTFs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Registers the tilt touch.
    /// </summary>
    public void RegisterTiltTouch()
    {
        // -1 marks that no touch has been seen yet; the loop then keeps the touch with the
        // smallest screen x, so the leftmost finger becomes the steering touch.
        float _lowestTouchX = -1;
        int _lowestTouchFingerId = -1;

        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (_lowestTouchX != -1)
            {
                if (Input.touches[i].position.x >= _lowestTouchX) continue;
            }

            _lowestTouchX = Input.touches[i].position.x;
            _lowestTouchFingerId = Input.touches[i].fingerId;
        }

        TiltTouchFingerId = _lowestTouchFingerId;

        // The start is stored as a fraction of screen width, so a drag is measured the same way at
        // any resolution.
        StartTiltX = _lowestTouchX / Screen.width;
    }

    /// <summary>
    /// Unregisters the tilt touch.
    /// </summary>
    public void UnregisterTiltTouch()
    {
        TiltTouchFingerId = -1;
    }

    /// <summary>
    /// Enables the uncontrolable mode.
    /// </summary>
    public void EnableUncontrolableMode()
    {
        UncontrolableMode = true;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    public void Update()
    {
        // Both axes reset every frame; in uncontrolable mode the early return leaves steer and
        // brake at 0 instead of the default throttle of 1.
        CurrentXAxis = 0;
        CurrentYAxis = 0;

        if (UncontrolableMode) return;

        switch (Mode)
        {
            case ControlModeE.Default:

                if (TouchLeftArrow.inputValue != 0 || TouchRightArrow.inputValue != 0)
                {
                    // Left wins if both buttons are held, and its value is negated so that left
                    // steers negative and right steers positive.
                    CurrentXAxis = (TouchLeftArrow.inputValue != 0) ? TouchLeftArrow.inputValue * (-1) : TouchRightArrow.inputValue;
                }

                break;

            case ControlModeE.Analog:

                if (TiltTouchFingerId != -1)
                {
                    int _touchIndex = System.Array.FindIndex(Input.touches, _t => _t.fingerId == TiltTouchFingerId);
                    Touch _touch = _touchIndex == -1 ? new Touch() : Input.GetTouch(_touchIndex);

                    if (_touchIndex == -1 || _touch.phase == TouchPhase.Canceled || _touch.phase == TouchPhase.Ended)
                    {
                        UnregisterTiltTouch();
                    }
                    else
                    {
                        // Example: a start of 0.5 and a finger at 0.55 of screen width give 0.05,
                        // which is scaled by 10 to a steer of 0.5; any drag of 0.1 or more is
                        // capped at ±1.
                        float _diffX = (_touch.position.x / Screen.width) - StartTiltX;

                        CurrentXAxis = Mathf.Min(1, 10f * Mathf.Abs(_diffX)) * Mathf.Sign(_diffX);
                    }
                }

                break;

            default:

                // Tilt and any unlisted mode land here; acceleration x is tripled, so 0.2 gives
                // 0.6 and 0.5 gives 1.5, which GetSteer later clamps to 1.
                CurrentXAxis = Input.acceleration.x * 3f;

                break;
        }

        for (int i = 0; i < BrakesButtons.Length; i++)
        {
            if (BrakesButtons[i].inputValue > CurrentYAxis)
            {
                CurrentYAxis = -BrakesButtons[i].inputValue;
            }
        }

        // Keys are read only when touch or tilt gave no steering; A takes precedence over D.
        if (CurrentXAxis == 0)
        {
            if (Input.GetKey(KeyCode.A))
            {
                CurrentXAxis = -1;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                CurrentXAxis = 1;
            }

            CurrentXAxis = CurrentXAxis * (1f);
        }

        if (CurrentYAxis == 0)
        {
            if (Input.GetKey(KeyCode.S))
            {
                CurrentYAxis = -1;
            }
            else if (Input.GetKey(KeyCode.W))
            {
                CurrentYAxis = 1;
            }
        }

        // With no brake or key input the vertical axis defaults to 1, full throttle, while braking
        // gives a negative value.
        if (CurrentYAxis == 0)
        {
            CurrentYAxis = 1;
        }
    }

    /// <summary>
    /// Gets the steer.
    /// </summary>
    /// <returns>The steer.</returns>
    public float GetSteer()
    {
        float _absSteer = Mathf.Abs(CurrentXAxis);
        if (_absSteer > 1) _absSteer = 1;

        // In tilt mode small readings are dropped: for example, acceleration 0.005 gives 0.015,
        // which is below 0.025 and becomes 0.
        if (Mode == ControlModeE.Tilt && _absSteer < 0.025f) _absSteer = 0;
        
        return _absSteer * Mathf.Sign(CurrentXAxis);
    }

    /// <summary>
    /// Gets the brake.
    /// </summary>
    /// <returns>The brake.</returns>
    public float GetBrake()
    {
        return CurrentYAxis;
    }
}
