/*
 * Forwards a portrait click, with its GirlID, to the scene's girls panel.
 */
using UnityEngine;

public class UIGirlWrapper : MonoBehaviour {

	public int	GirlID;

	public void ClickHandler () {
		
		FindObjectOfType<UIGirlsPanelController>().SelectGirl( GirlID );

	}

}
