/*
 * Runs the settings screen, which edits GC.Data.Settings. The graphics and control buttons set
 * enum values and redraw. The sliders also apply the volume to the audio controllers at once,
 * while the toggles only store their flags. Nothing is saved until Close, which saves the data and
 * reapplies the settings through SettingsController.Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : RT_UIBaseScreen
{
	//------- fields ------	
	public Sprite[] ButtonStatesSprites;
	/// <summary>
	/// Indexed by the control mode's enum value.
	/// </summary>
	public Sprite[] ControlModeSprites;
			
	//about graphics settings
	public Image[] GraphicsButtons;
	public Image[] ControlButtons;	
		
	public Image ControlModeImage;
	
	//about sound and music
	public Slider SoundSlider;
	public Slider MusicSlider;
	
	//about realtime reflection and motion blur
	public Toggle RealtimeReflectionToogle;
	public Toggle MotionBlurToogle;
	
	//----------------------------------
	//            METHODS
	//----------------------------------
	
	protected override void Build()
	{
		ArrayNameInLocaliz = "SettingsMenuScreen";
		base.Build();
	}
	
	public override void Open ()
	{
		base.Open();
		
		UpdateUISettingsStates();
	}	
		
	//----------------------------------
	//            HANDLERS
	//----------------------------------
	
	public void ChangeGraphicsLevel(int _id)
	{
		// The button id is cast straight to the enum, so button ids must follow the enum order.
		GC.Data.Settings.GraphicsLevel = (GraphicsLevelE)_id;
		UpdateUISettingsStates();
	}	
	
	public void ChangeControlMode(int _id)
	{
		GC.Data.Settings.ControlMode = (ControlModeE)_id;
		UpdateUISettingsStates();
	}

	//------
	public void ChangeSoundVolumeHandler()
	{		
		GC.Data.Settings.SoundVolume = SoundSlider.value;
        GarageSoundController.Instance.SetVolume(SoundSlider.value);
	}
	//------
	public void ChangeMusicVolumeHandler()
	{	
		GC.Data.Settings.MusicVolume = MusicSlider.value;
        RT_MusicController.Instance.SetForcedVolumeQuickly(MusicSlider.value);
	}
	
	//------
	public void ChangeMBToogleHandler()
	{	
		GC.Data.Settings.MBState = MotionBlurToogle.isOn;
		Debug.Log("Mbtoogle " + MotionBlurToogle.isOn);
	}
	
	//------
	public void ChangeRRToogleHandler()
	{	
		GC.Data.Settings.RRState = RealtimeReflectionToogle.isOn;
		Debug.Log("RRtoogle " + RealtimeReflectionToogle.isOn);
	}
		
	//------------- GENERAL ----------------	
	//--------------------------------------------------------
	public void UpdateUISettingsStates()
	{
		for(int j = 0; j < GraphicsButtons.Length; j++)
		{	
			// Only the button whose index equals the current level gets sprite 1; the rest get
			// sprite 0.
			GraphicsButtons[j].sprite = ButtonStatesSprites[(int)GC.Data.Settings.GraphicsLevel == j ? 1 : 0];
		}
		
		for(int j = 0; j < ControlButtons.Length; j++)
		{		
			ControlButtons[j].sprite = ButtonStatesSprites[(int)GC.Data.Settings.ControlMode == j ? 1: 0];
		}
		
		ControlModeImage.sprite = ControlModeSprites[(int)GC.Data.Settings.ControlMode];
		// Assigning slider and toggle values through these properties can raise their change
		// events.
		SoundSlider.value = GC.Data.Settings.SoundVolume;
		MusicSlider.value = GC.Data.Settings.MusicVolume;
		MotionBlurToogle.isOn = GC.Data.Settings.MBState;
		RealtimeReflectionToogle.isOn = GC.Data.Settings.RRState;
	}
	
	protected override void Localize()
    {        
        base.Localize();
    }
	
	public override void Close ()
	{
		GC.SaveData();
		
		SettingsController.Init(GC.Data.Settings);
		
		base.Close();
	}
}
