/*
 * Every frame, copies the picker's colour onto this object's renderer material.
 */
using UnityEngine;

public class Demo4 : MonoBehaviour {

	public ColorPicker cPicker;

	void Update () {
		GetComponent<Renderer>().material.color = cPicker.pickedColor;
	}
}
