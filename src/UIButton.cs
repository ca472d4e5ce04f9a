using UnityEngine;

// сенсорная кнопка управления: пока нажата, inputValue = 1
public class UIButton : MonoBehaviour
{
	public float inputValue;

	public void OnPointerDown()
	{
		inputValue = 1f;
	}

	public void OnPointerUp()
	{
		inputValue = 0f;
	}
}
