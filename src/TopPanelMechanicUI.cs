/*
 * Drives the top-panel cells for three mechanics: Init caches each plate's info and button Text
 * components, FullUpdate rewrites both from the mechanics controller's current data, and
 * MechanicHandler acts on a button press and then refreshes. Plate i shows mechanics entry i, so
 * the plate array, the three-slot label arrays and the mechanics list must line up by index. Init
 * has to run before any other call, since the cached controllers and labels are only set there.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopPanelMechanicUI : MonoBehaviour {

	public RectTransform[] MechanicsPlates;

	UnityEngine.UI.Text[] StateLabels;
	UnityEngine.UI.Text[] ButtonLabels;
	UnityEngine.UI.Text[] MechStates;

	GameController GameControl;
	MechanicsController MechControl;
	LoadCarsMMController CarsControl;

	public void Init(GameController _game_c) {
		GameControl = _game_c;
		MechControl = GameControl.MechanicsControl;
		CarsControl = GameControl.CarsLoader;
		
		StateLabels = new UnityEngine.UI.Text[3];
		ButtonLabels = new UnityEngine.UI.Text[3];
		for (int i = 0; i < MechanicsPlates.Length; i++) {
			// get names of state and button labels
			RectTransform curMechPlate = MechanicsPlates[i];
			// Each plate needs an Info child and a Button child holding Text; the lookups use
			// those exact names.
			StateLabels[i] = curMechPlate.Find("Info").gameObject.GetComponent<UnityEngine.UI.Text>();
			ButtonLabels[i] = curMechPlate.Find("Button").Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		}

		FullUpdate();
	}

	public void FullUpdate() {
		List<MechanicInfo> allMechs = MechControl.GetMechanicsData();
		MechStates = new UnityEngine.UI.Text[3];
		for (int i = 0; i < MechanicsPlates.Length; i++) {
			MechanicInfo curMechInfo = allMechs[i];
			RectTransform curMechPlate = MechanicsPlates[i];
			MechanicState state = curMechInfo.State;
			UnityEngine.UI.Text curMechStateText = StateLabels[i];
			UnityEngine.UI.Text curMechButtonText = ButtonLabels[i];

			// assign mech state
			if (MechStates[i] == null) {
				MechStates[i] = curMechStateText;
			}
			// set lables with 'time' or so
			string[] labels = new string[] {Localiz.Native("НЕ НАНЯТ"),
											"СВОБОДЕН",
											string.Empty,
										};
			// set labels for the button under this cell
			string[] buttonLabels = new string[] {Localiz.Native("НАНЯТЬ"),
										   		  "ЗАНЯТЬ",
										   		  "ПРОПУСТИТЬ",
										   		 };

			// set if there is any time
			int timeInSeks = 0;
			// if this mehanic is repearing now, show timer
			if (state == MechanicState.InWork) {
				timeInSeks = curMechInfo.GetTimer();

				if (timeInSeks == -1)
					labels[2] = string.Format("<color=#EE8500FF>{0}</color>", "...");
				else if (timeInSeks == -2)
					labels[2] =  string.Format("<color=#EE8500FF>{0}</color>", "...");
				else
					labels[2] = string.Format("<color=#EE8500FF>{0}</color>", Localiz.Time(timeInSeks));
			}
			string curMechName = Localiz.Native("Механик " + (i+1).ToString() + "\n");
			// Both label tables are indexed by the state's integer value, so their order must
			// follow the MechanicState values; the third slot stays empty unless the in-work timer
			// above fills it.
			string curMechState = curMechName + Localiz.Native(labels[(int)state]);
			string curBButtonText = Localiz.Native(buttonLabels[(int)state]);
			float goldToPay = 0f;
			// find amount of gold
			if (state == MechanicState.None) {	// if mechanic not found
				goldToPay = BalanceDB.GetHireMechanicPrice();
			}
			else if (state == MechanicState.InWork) {
				goldToPay = BalanceDB.ConvertTimeToGold(timeInSeks);
			}
			// A zero price adds no second line, which is the case for a free mechanic, since only
			// None and InWork set goldToPay.
			if (goldToPay != 0f) {
				curBButtonText = curBButtonText + "\n" + Localiz.Gold(goldToPay);
			}
			// Runs after the price is appended, so for timer values -1 and -2 the price computed
			// from the negative time is dropped and the whole button text is replaced.
			if (state == MechanicState.InWork) {
				if (timeInSeks == -1) 
					curBButtonText = "ВКЛ.ИНТЕРНЕТ\nДЛЯ СИНХР...";
				else if (timeInSeks == -2) 
					curBButtonText = "КОРРЕКЦИЯ\nВРЕМЕНИ...";
			}
			
			curMechStateText.text = curMechState;
			curMechButtonText.text = curBButtonText;
		}
	}

	public void UpdateTimers() {
		FullUpdate();
	}

	public void UpdateMechState(int _id, MechanicInfo _mech_info) {
	}

	public void MechanicHandler(int _id) {
		if (TutorC.IsActive()) {
			return;
		}
		
		List<MechanicInfo> allMechs = MechControl.GetMechanicsData();
		MechanicInfo curMechInfo = allMechs[_id];
		MechanicState state = curMechInfo.State;
		// switch button handler depend on states
		switch (state) {
			case MechanicState.Free:
				GameControl.NewUIControl.OpenScreen(EUIScreen.Garage);
				break;
			case MechanicState.InWork:
				MechControl.SkipRepair(_id);
				break;
			case MechanicState.None:
				MechControl.HireMechanic(_id, false);
				break;
		}
		
		// Refreshes all cells after the action so the new state and price show at once.
		FullUpdate();
	}
}
