/*
 * Runs the main menu. Open shows the current car's name in capitals and switches to the main menu
 * camera. The handlers open the shop, settings, garage or race-type screen through UIC.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreen : RT_UIBaseScreen
{	
	//------- fields ------
	public Text CarNameLabel;
	
	//----------------------------------
	//            METHODS
	//----------------------------------
	
	protected override void Build()
	{		
		ArrayNameInLocaliz = "MainMenuScreen";
		base.Build();
	}
	
	public override void Open ()
	{		
		base.Open();
		
		CarNameLabel.text = UIC.CC.GetCurrentCarName().ToUpper();
		
		UIC.CameraControl.ChangeCamera(ECameraType.MainMenuCamera);
	}	
	
    protected override void Localize ()
    {        
        base.Localize();
    }
	
	//-------- EVENT HANDLERS ---------
	
	public void OpenRaceChooseMenuHandler()
	{
		// Only this route is gated on an internet check. The other screens open directly.
		UIC.GC.EventControl.CheckInternetWrapper(string.Empty, delegate
		{
			UIC.OpenScreen(EUIScreen.ChooseRaceType);
		});
	}
	
	public void OpenShopHandler()
	{
		UIC.OpenScreen(EUIScreen.Shop);
	}
	
	public void OpenSettingsHandler()
	{
		UIC.OpenScreen(EUIScreen.Settings);
	}
	
	public void OpenGarageHandler()
	{				
		UIC.OpenScreen(EUIScreen.Garage);
	}
}
