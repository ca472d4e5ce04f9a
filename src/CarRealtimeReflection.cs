using UnityEngine;

// отражения в реальном времени на машине игрока: пробник на машине работает, только если они включены
public class CarRealtimeReflection : MonoBehaviour
{
	public void Init(GameObject _probe_go, bool _enabled)
	{
		_probe_go.SetActive(_enabled);
	}
}
