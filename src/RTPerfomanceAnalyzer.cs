using UnityEngine;

// считает fps в гонке и при низком понижает уровень графики
public class RTPerfomanceAnalyzer : MonoBehaviour
{
	const float CHECK_TIME = 5f;
	const float MIN_FPS = 20f;

	RT_RaceController RC;
	float Timer;
	int Frames;

	public void Init(RT_RaceController _rc)
	{
		RC = _rc;
	}

	void Update()
	{
		if (RC == null || Time.deltaTime <= 0f) return;

		Timer += Time.deltaTime;
		Frames++;
		if (Timer < CHECK_TIME) return;

		float _fps = Frames / Timer;
		Timer = 0f;
		Frames = 0;

		if (_fps < MIN_FPS && SettingsController.Data.GraphicsLevel != GraphicsLevelE.Low)
		{
			SettingsController.Data.GraphicsLevel--;
			ScreenResController.SetLevel(SettingsController.Data.GraphicsLevel);
			Debug.Log("RTPerfomanceAnalyzer fps " + _fps + " -> " + SettingsController.Data.GraphicsLevel);
		}
	}
}
