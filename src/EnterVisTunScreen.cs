/*
 * Shows the visual-tuning entry screen and pins three plates over the car parts they tune by
 * projecting named scene objects through the main camera into canvas space. Open hides the offer
 * notification and the day-task side button, and Close shows them again, so the two calls stay
 * paired.
 */
using UnityEngine;

public class EnterVisTunScreen : RT_UIBaseScreen {

	public RectTransform SpoilerPlate;
	public RectTransform SuspensionPlate;
	public RectTransform DisksPlate;

	protected override void Build() {
		ArrayNameInLocaliz = "EnterVisTunScreen";
		base.Build();
	}

	public override void Open() {
		base.Open();
		
		// dodginly!
		UIC.CameraControl.ChangeCamera(ECameraType.EnterVisTunCamera);

		RectTransform canvasRectTransform = SpoilerPlate.transform.root.gameObject.GetComponent<RectTransform>();
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		RectTransform[] uiElements = new RectTransform[] {SpoilerPlate, SuspensionPlate, DisksPlate};
		// Targets match uiElements by index: spoiler anchor, front-left tire, rear-left tire; a
		// name GameObject.Find misses yields null and that plate is hidden below.
		GameObject[] targets = new GameObject[] {GameObject.Find("spoiler_position"), GameObject.Find("TireFL"), GameObject.Find("TireRL")};
		for (int i = 0; i < 3; i++) {
			if (i == 0
				&& GC.CarsLoader.GetCurrentCarDBName() == "Vesta"
				&& GC.CarsLoader.GetVisTunData().BodyKitID > -1) {
				// hide spoiler tuning because its hidden 100% !
				uiElements[i].gameObject.SetActive(false);
				// temp hardcode because of no white kit color and spoiler
				continue;
			}
			if (targets[i] == null) {
				uiElements[i].gameObject.SetActive(false);
				continue;
			}

			Vector3 worldPos = targets[i].transform.position;
			if (i == 0) {
				worldPos.y += 0.15f;
			}
			Vector3 newScreenPos = cam.WorldToScreenPoint(worldPos);
			// Keeps the spoiler plate at least 15% of screen height below the top: at 1080 pixels
			// a point at y=1000 is only 80 from the top, under the 162 limit, so y becomes 918.
			if (i == 0 && Screen.height - newScreenPos.y < Screen.height * 0.15f) {
				newScreenPos.y = Screen.height - Screen.height * 0.15f;
			}

			// setup plate position
			Vector3 ViewportPosition= (newScreenPos - new Vector3(canvasRectTransform.sizeDelta.x/2 , canvasRectTransform.sizeDelta.y/2 ,0)*canvasRectTransform.lossyScale.x)/canvasRectTransform.lossyScale.x; 
			// The canvas term recentres and unscales the screen point (on a 1920x1080 canvas at
			// scale 1, point 960,540 becomes 0,0); subtracting the parent's local position gives
			// the plate's own local position.
			uiElements[i].transform.localPosition = ViewportPosition - uiElements[i].transform.parent.localPosition;
		}

		UIC.HideUOfferNotification();
		UIC.DayTaskUI.HideSideButton();
	}

	protected override void Localize() {
		base.Localize();
	}

	public void ChooseVisTunTypeHandler(int _type) {
		(GameObject.FindObjectOfType(typeof(VisTunScreen)) as VisTunScreen).SetMode((VisTunSectionE)(_type+1));
		UIC.OpenScreen(EUIScreen.VisualTuning);
	}

	public override void Close() {
		base.Close();
		
		UIC.ShowUOfferNotification();
		UIC.DayTaskUI.ShowSideButton();
	}
}
