using System;
using UnityEngine;


// TOTALY STATIC CLASS!!!!!!!!!!
public static class TutorC {
	// is tutorila active for now?
	private static bool ActiveState;
	private static TStepE Step;
	private static TStageE Stage;

	// info an UI aobut sepes and stages
	private static TutorUIC ActiveUIController;
	private static Action StepCloseHandler;

	public static bool IsGrindRaceFirstTaskCompleted;

	private static RT_RaceController RC;

	
	public static void SetStage(TStageE _stage) {
		ActiveState = true;
		Stage = _stage;
	}

	public static void DisableTutorial() {
		ActiveState = false;
	}

	public static void InitializeScene() {
		ActiveState = true;
		ActiveUIController = GameObject.FindObjectOfType(typeof(TutorUIC)) as TutorUIC;
		ActiveUIController.Init();

		RC = (GameObject.FindObjectOfType(typeof(RT_RaceController)) as RT_RaceController);
	}

	// some check methods
	public static bool IsActive() {
		return ActiveState;
	}
	public static bool IsATStage(TStageE _stage) {
		return (ActiveState && Stage == _stage);
	}
	public static bool IsATStep(TStepE _step) {
		return (ActiveState && Step == _step);
	}
	public static bool IsATRacing() {
		return (ActiveState && (IsATStage(TStageE.LearningInGrindRace) || (IsATStage(TStageE.LearningInStoryRace))));
	}
	public static bool IsATGarage() {
		return (ActiveState && (IsATStage(TStageE.LearningInGarage1) || (IsATStage(TStageE.LearningInGarage2))));
	}
	// get some info
	public static TStepE GetCurrentStep() {
		return Step;
	}
	public static TStageE GetCurrentStage() {
		return Stage;
	}

	static TStageE ConvertStringStageToEnum(string _stage) {
		switch (_stage) {
			case "S1": return TStageE.LearningInStoryRace;
			case "S2": return TStageE.LearningInGarage1;
			case "S3": return TStageE.LearningInGrindRace;
			default: return TStageE.LearningInGarage2;
		}
	}

	// work with steps controll I/O
	// opHandler called when step is going to close
	public static void OpenStep(TStepE _step, Action _act=null) {
		// send analytics event that tutorial step opened
		AnalyticsController.Instance.SendEvent("PS_TutorialStep_" + ((int)_step), true);

		// hide teh rest elements
		ActiveUIController.HideAllPanels();
		ActiveUIController.HideAllOutlines();

		Step = _step;
		Stage = ConvertStringStageToEnum(_step.ToString().Split(new char[] {'_'})[0]);

		if (RC != null) {
			RC.InternalPause();
		}

		StepCloseHandler = _act;

		LTableTutorialData curStepInfo = Localiz.GetTutorialStepInfo(_step);
		string curStepText = curStepInfo.Text;
		bool curStepWithBut = (curStepInfo.Withcontinuebutton == 1);
		if (curStepInfo.Type == "Big")
			ActiveUIController.ShowBigPanel(curStepText, curStepWithBut);
		else
			ActiveUIController.ShowSimplePanel(curStepText, curStepWithBut);

		switch (_step) {
			case TStepE.S1_ControlStep2: {
				ActiveUIController.ShowOutline("TOutlineTryLeft");
				ActiveUIController.ShowOutline("TOutlineTryRight");
				break; }
			case TStepE.S1_ControlStep3: {
				ActiveUIController.ShowOutline("TOutlineTryBrake");
				break; }
			case TStepE.S1_NitroStep0: {
				// show outlines on nearest cars
				TrafficController.Instance.SetOutlinesVisibility(true);
				break; }
			case TStepE.S1_NitroStep1: {
				ActiveUIController.ShowOutline("TOutlineTryNitro1");
				ActiveUIController.ShowOutline("TOutlineTryNitro2");
				break; }
			case TStepE.S2_AboutUpgrade1: {
				ActiveUIController.ShowOutline("TOutlineStartRace");
				break; }
			case TStepE.S2_ChooseGrindRace: {
				ActiveUIController.ShowOutline("TOutlineGrindRace");
				break; }
			case TStepE.S4_ClickRepairButton: {
				ActiveUIController.ShowOutline("TOutlineRepair");
				break; }
			case TStepE.S4_ClickSkipButton: {
				ActiveUIController.ShowOutline("TOutlineSkipRepair");
				break; }
			case TStepE.S4_ClickUpgradeMaxSpeed: {
				ActiveUIController.ShowOutline("TOutlineUpgrade");
				break; }
			case TStepE.S4_ChooseCurrency: {
				ActiveUIController.ShowOutline("TOutlineChooseMoney");
				break; }
			case TStepE.S4_OpenStoryTasks: {
				ActiveUIController.ShowOutline("TOutlineChooseStoryTask");
				break; }
			case TStepE.S4_AboutStoryTasks: {
				ActiveUIController.ShowOutline("TOutlineAcceptStoryTask");
				break; }
		}
	}

	public static void CloseStep() {
		// alert race controller that we need to go back to racing
		if (RC != null) {
			RC.InternalContinue();
		}
		
		ActiveUIController.HideAllOutlines();
		ActiveUIController.HideAllPanels();

		// sometimes we need to do smth after step close
		if (StepCloseHandler != null)
			StepCloseHandler();
	}

	public static void NextStep() {
		LTableTutorialData curStepInfo = Localiz.GetTutorialStepInfo(Step);
		// if the current tutorial step allows to continue tutorial step to next one
		if (curStepInfo.Withcontinuebutton == 0)
			return;

		if (Step == TStepE.S1_NitroStep0) {
			TrafficController.Instance.SetOutlinesVisibility(false);
		}

		// if current tutorial step should stop tutorial and close it forever
		if (curStepInfo.Exitaftercontinue == 1) {
			if (GetCurrentStep() == TStepE.S4_Success) {
				DisableTutorial();
				GameController gameController = GameObject.FindObjectOfType(typeof(GameController)) as GameController;
				gameController.Data.Tutorial.TutorialHasBeenCompleted = true;
				gameController.SaveData();
			}
			CloseStep();
			return;
		}

		// condition to return to garage(still in tutorial)
		bool isTimeForChange = (Step == TStepE.S1_Success || Step == TStepE.S3_Success);

		// we are just components, scene loader and handler from
		if (isTimeForChange == true) {
			CloseStep();

			switch (Step) {
				case TStepE.S1_Success: Stage = TStageE.LearningInGarage1; break;
				case TStepE.S3_Success: Stage = TStageE.LearningInGarage2; break;
			}
			
			MiddleSceneData.NextScene = 0;
			HelpUI.ShowLoadingScreen();
			
			Application.LoadLevel(1);
		}
		// if we need to go in the next tutorial step, but without sceneloader 
		else {
			TStepE _newStep = (TStepE)((int)Step + 1);
			CloseStep();
			OpenStep(_newStep);
		}
	}
}
