/*
 * Advances the story by one step, through the scene's StoryDatabase, on each click.
 */
using UnityEngine;

public class UIStoryContinueButtonWrapper : MonoBehaviour {
	
	public void Click () {

		FindObjectOfType<StoryDatabase>().NextStep();

	}

}
