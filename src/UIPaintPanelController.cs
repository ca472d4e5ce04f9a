/*
 * Shows and hides the paint panel's root object. The accept handler only logs a message, and
 * UpdateColor does nothing with the color it receives.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIPaintPanelController : MonoBehaviour {

	public GameObject			RootPanelGO;

	public LoadCarsMMController	CurCarController;

	public Text					AcceptButtonLabel;

	public void OpenAndBuildPanel () {
		
		RootPanelGO.SetActiveRecursively( true );

	}

	public void AcceptButtonHadler () {

		print("accept color");

	}

	public void UpdateColor ( Color _color ) {

	}

	public void ClosePanel () {

		RootPanelGO.SetActiveRecursively( false );

	}

}
