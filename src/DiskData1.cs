using UnityEngine;

public class DiskData1 : MonoBehaviour
{
	public float BrakeDistance;
	public bool HideBrakes;
	public float[] ProfilesDepth;
}
