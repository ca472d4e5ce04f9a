using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// сцена загрузки: фон и совет из MiddleSceneData, затем следующая сцена
public class LoadingSceneController : MonoBehaviour
{
	public Image Background;
	public Text AdviceLabel;

	void Start()
	{
		Background.sprite = MiddleSceneData.LoadBackground;
		AdviceLabel.text = MiddleSceneData.Advice;
		StartCoroutine(LoadNextScene());
	}

	IEnumerator LoadNextScene()
	{
		yield return null;
		Application.LoadLevel(MiddleSceneData.NextScene);
	}
}
