#pragma warning disable 0108
using UnityEngine;
using UnityEngine.Rendering;

#if UNITY_EDITOR
using UnityEditor;
#endif

[AddComponentMenu("Light Probe Helper/Light Probe Generator")]
public class LightProbeGenerator : MonoBehaviour
{
	[System.Serializable]
	public class LightProbeArea
	{
		public Bounds ProbeVolume;
		public Vector3 Subdivisions = Vector3.one * 5;
		public int RandomCount;
	}

	public enum LightProbePlacementType
	{
		Grid,
		Random,
	}
}
