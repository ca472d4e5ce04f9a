using UnityEngine;

public class ChooseRaceTypeScreen : RT_UIBaseScreen {

	public UnityEngine.UI.Text X3InfoText;

	protected override void Build() {
		ArrayNameInLocaliz = "ChooseRaceTypeScreen";
		base.Build();
	}

	public override void Open() {
		base.Open();
		if (UIC.GC.CarsDB.BuyedCars.Count == 0) {
			UIC.OpenInformationWindow(Localiz.Native("Сначала купите машину!"), true);
			UIC.OpenScreen(EUIScreen.MainMenu);
		}
		else {
			// generating x3 info
			GenerateX3BonusInfo();
		}
	}

	protected override void Localize() {
		base.Localize();
	}

	//  HANDLERS
	// generating some info about X3, price for x2 and time before next bonus
	public void GenerateX3BonusInfo() {
		string toText = string.Empty;
		string COMPLETED = Localiz.Native("БОНУС <color=#77d200>X3</color>\nДОСТУПЕН");
		
		// if tutorial is ON, don't show x3 info
		if (!TutorC.IsActive()) {
			// if X3 Bonus is not active yet
			if (!MiddleSceneData.X3BonusActive) {
				// is is time now and is time synced
				bool timeExists = TimersController.Instance.IsUTCTimeSet();
				// if time is synced, show time to start of next X3
				if (timeExists) {
					double timeToEnd = GC.Data.AdAndPushData.X3BonusTimeEnd;
					int secsToEnd = 0;
					// if time isnt 0, meaning X3 started some time ago
					if (timeToEnd != 0)
						secsToEnd = TimersController.Instance.GetDiffInSeconds((long)timeToEnd);

					// if time is valid, 'cause might have errors while reading from file
					if (secsToEnd != -2) {
						// valid
						// if time is less than 0, start X3
						if (secsToEnd <= 0) {
							toText = COMPLETED;
							MiddleSceneData.X3BonusActive = true;
							// set next x3 datetime
							System.DateTime now = System.DateTime.Now;
							System.DateTime endTime = now;
							int daysToNextX3 = 1;
							endTime = new System.DateTime(now.Year, now.Month, 1, 5, 0, 0);
							endTime = endTime.AddDays(now.Day-1 + daysToNextX3);
							GC.Data.AdAndPushData.X3BonusTimeEnd = TimersController.Instance.GetFinalTime(Mathf.RoundToInt((float)(endTime-now).TotalSeconds));
							// custom update all notifications to set new one (Only if new x3 time is valid)
							NotificationsController.Instance.UpdateAllNotifications();
						}
						else {
							// if time is not 0, meaning x3 was active, or just didnt start yet
							toText = Localiz.Native("БОНУС <color=#77d200>X3</color>\nЧЕРЕЗ " + Mathf.CeilToInt(secsToEnd / 3600f) + "ч.");
						}
					}
					else
						toText = Localiz.Native("КОРРЕКЦ.\nВРЕМЕНИ");
				}
				// if time is not avaliable
				else {
					toText = Localiz.Native("ВКЛ.ИНТ.\nДЛЯ СИНХР.");
				}
			}
			// if X3 Bonus object is active
			else {
				toText = COMPLETED;
			}
		}

		// if teh string is not null, show the object
		if (!string.IsNullOrEmpty(toText)) {
			X3InfoText.transform.parent.gameObject.SetActive(true);
			X3InfoText.text = toText;
		}
		// if its null, hide the object
		else {
			X3InfoText.transform.parent.gameObject.SetActive(false);
			X3InfoText.text = string.Empty;
		}
	}

	//  BUTTON HANDLERS
	public void ChooseStoryRaceHandler() {
		if (TutorC.IsActive()) {
			return;
		}
		
		UIC.OpenScreen(EUIScreen.StoryRace);
	}

	public void ChooseMoneyRaceHandler() {
		if (TutorC.IsATStep(TStepE.S2_ChooseGrindRace)) {
			// load moneyrace immediately
			GC.Data.Tutorial.CurrentTutorialStage = TStageE.LearningInGrindRace;
			TutorC.SetStage(TStageE.LearningInGrindRace);
			GC.RacesDB.LoadRace(RaceType.Grind, -1);
		}
		else {
			UIC.OpenScreen(EUIScreen.MoneyRace);
		}
	}
}
