// Stand-in for the Time of Day sky (TOD_Sky): a fixed hour of the day that says whether it is day or night.
using UnityEngine;

public class TOD_CycleParameters
{
	public float Hour = 12f;
}

public class TOD_Components : MonoBehaviour
{
	public Transform BillboardTransform;
}

public class TOD_Sky : MonoBehaviour
{
	static TOD_Sky instance;
	public static TOD_Sky Instance { get { if (!instance) instance = FindObjectOfType<TOD_Sky>(); return instance; } }

	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
	public TOD_Components Components;

	public bool IsDay { get { return Cycle.Hour >= 6f && Cycle.Hour < 18f; } }
	public bool IsNight { get { return !IsDay; } }

	void Awake() { instance = this; }

	public void LoadParameters(string xml) { }
}
