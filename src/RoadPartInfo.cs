/*
 * A plain data holder for a start X, a length and a GameObject.
 */
using UnityEngine;

public class RoadPartInfo {
	public float StartX;
	public float Length;
	public GameObject GO;
}
