using UnityEngine;
using System.Collections.Generic;

public class DayTasksUIController : MonoBehaviour
{
	public GameObject WindowGO;
	public GameObject SideButtonGO;

	float UpdateTimer;

	public void Init()
	{
		WindowGO.SetActive(false);
	}

	public void Open()
	{
		WindowGO.SetActive(true);
		HelpUI.ChildTxt(WindowGO.transform, "Title").text = Localiz.Native("ЕЖЕДНЕВНЫЕ ЗАДАНИЯ");
		FillTasks();
	}

	// плашки заданий: название, прогресс, награда или таймер до нового задания
	public void FillTasks()
	{
		List<DayTaskData> _tasks = DayTasksController.Instance.GetActiveDayTasks();
		for (int i = 0; i < _tasks.Count; i++)
		{
			HelpUI.ChildRTF(WindowGO.transform, "Task" + i).FillTaskPlate(_tasks[i]);
		}
		UpdateTimer = 1f;
	}

	void Update()
	{
		if (!WindowGO.active) return;

		UpdateTimer -= Time.deltaTime;
		if (UpdateTimer <= 0f) FillTasks();
	}

	public void CloseHandler()
	{
		WindowGO.SetActive(false);
	}

	public void HideSideButton()
	{
		SideButtonGO.SetActive(false);
	}

	public void ShowSideButton()
	{
		SideButtonGO.SetActive(true);
	}
}
