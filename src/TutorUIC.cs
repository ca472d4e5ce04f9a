/*
 * Owns the tutorial's on-screen panels and outlines and acts on calls from the static tutorial
 * controller. Init wires the continue elements of both panels to advance the tutorial and caches
 * the text and continue objects the Show methods use, so it must run before any panel is shown. A
 * step shows either the simple or the big panel, with its continue element toggled by the step's
 * setting, and can light outlines by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// tutorial UI controlller
public class TutorUIC : MonoBehaviour {
	public GameObject SimplePanelGO;
	public GameObject BigPanelGO;
	public TOutlineObject[] OutlinesGOs;

	Text SimplePanelText;
	GameObject SimplePanelContinueButtonGO;
	Text BigPanelText;
	GameObject BigPanelPrToContGO;


	public virtual void Init() {
		// add listeners to continue buttons
		Transform[] continueButtons = new Transform[] {BigPanelGO.transform.Find("BackLine"),
													   SimplePanelGO.transform.Find("ContinueButton")
													   };
		for (int i = 0; i < continueButtons.Length; i++) {
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerClick;
			entry.callback.AddListener( (eventData) => { ContinueHandler();});
			
			EventTrigger trigger = continueButtons[i].gameObject.GetComponent<EventTrigger>();
			if (trigger == null) {
				trigger = continueButtons[i].gameObject.AddComponent<EventTrigger>();
			}
			// Assigning a new list rather than adding keeps only this one entry, so calling Init
			// again does not stack duplicate handlers, and any entries already on the object are
			// dropped.
			trigger.triggers = new List<EventTrigger.Entry>() { entry };
		}

		SimplePanelText = SimplePanelGO.transform.Find("BackLine").Find("Text").GetComponent<Text>();
		BigPanelText = BigPanelGO.transform.Find("BackLine").Find("Text").GetComponent<Text>();
		SimplePanelContinueButtonGO = SimplePanelGO.transform.Find("ContinueButton").gameObject;
		BigPanelPrToContGO = BigPanelGO.transform.Find("BackLine").Find("PressToContinueText").gameObject;

		SimplePanelGO.transform.Find("ContinueButton").Find("Text").GetComponent<Text>().text = Localiz.Native("ПРОДОЛЖИТЬ");
		BigPanelGO.transform.Find("BackLine").Find("PressToContinueText").GetComponent<Text>().text = Localiz.Native("нажми для продолжения");
	}
	

	public virtual void ShowSimplePanel(string _text, bool _with_continue_but) {	// can be overrided in child class
		SimplePanelGO.SetActiveRecursively(true);
		SimplePanelText.text = _text;
		SimplePanelContinueButtonGO.SetActiveRecursively(_with_continue_but);
	}

	public virtual void ShowBigPanel(string _text, bool _with_continue_but) {	// can be overrided in child class
		BigPanelGO.SetActiveRecursively(true);
		BigPanelText.text = _text;
		BigPanelPrToContGO.SetActiveRecursively(_with_continue_but);
	}

	public void ShowOutline(string _name) {
		for (int i = 0; i < OutlinesGOs.Length; i++) {
			// Only the first outline with a matching name is enabled; an unknown name does
			// nothing.
			if  (OutlinesGOs[i].name == _name) {
				OutlinesGOs[i].Enable();
				break;
			}
		}
	}

	public void HideAllOutlines() {
		for (int i = 0; i < OutlinesGOs.Length; i++) {
			OutlinesGOs[i].Disable();
		}
	}

	public void HideAllPanels() {
		SimplePanelGO.SetActiveRecursively(false);
		BigPanelGO.SetActiveRecursively(false);
	}

	void ContinueHandler() {
		// A click on either panel's continue element ends here; NextStep returns early when the
		// current step has no continue button.
		TutorC.NextStep();
	}
}
