/*
 * Holds editable front and back fade, edge-fade and X angle values, with defaults.
 */
using UnityEngine;

public class LensBounds : MonoBehaviour {
	public float FrontFadeAngle = 80f;
	public float FrontEdgeFadeAngle = 30f;
	public float FrontXAngle = 30f;
	public float BackFadeAngle = 80f;
	public float BackEdgeFadeAngle = 45f;
	public float BackXAngle = 30f;
}
