/*
 * Every frame, tints this Image with the picker's colour and lists its red, green and blue
 * channels scaled to 0–255.
 */
using UnityEngine;
using UnityEngine.UI;

public class Demo1 : MonoBehaviour {

	public ColorPicker cPicker;

	void Update () {
		GetComponent<Image>().color = cPicker.pickedColor;
		GetComponentInChildren<Text>().text = "R " + (cPicker.pickedColor.r * 255) + "\nG " + (cPicker.pickedColor.g * 255) + "\nB " + (cPicker.pickedColor.b * 255);
	}
}
