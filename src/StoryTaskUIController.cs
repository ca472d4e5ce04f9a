using UnityEngine;
using System.Collections.Generic;

public class StoryTaskUIController : MonoBehaviour
{
	const int PLATES_COUNT = 3;

	public Transform StoryTaskListTF;
	public GameObject TaskWindowGO;

	StoryTaskData OpenedTask;

	void Start()
	{
		HideTaskWindow();
	}

	public void FillStoryTaskList()
	{
		StoryTaskListTF.gameObject.SetActive(true);

		List<StoryTaskData> _tasks = StoryTaskController.Instance.GetActiveTasks();
		for (int i = 0; i < PLATES_COUNT; i++)
		{
			Transform _plate = StoryTaskListTF.Find("Task" + i);
			_plate.gameObject.SetActive(i < _tasks.Count);
			if (i >= _tasks.Count) continue;

			HelpUI.ChildTxt(_plate, "Text").text = Localiz.GetStoryTaskText(_tasks[i], StoryTaskLocalizTypeE.Short);
			HelpUI.ChildTxt(_plate, "Reward").text = _tasks[i].Completed ? Localiz.Native("ЗАБЕРИ НАГРАДУ!") : GetRewardText(_tasks[i]);
		}
	}

	public void HideStoryTaskList()
	{
		StoryTaskListTF.gameObject.SetActive(false);
	}

	public void OpenTaskWindowHandler(int _id)
	{
		if (TutorC.IsActive())
		{
			if (TutorC.IsATStep(TStepE.S4_OpenStoryTasks))
				TutorC.OpenStep(TStepE.S4_AboutStoryTasks);
			else return;
		}

		OpenedTask = StoryTaskController.Instance.GetActiveTasks()[_id];
		bool _done = OpenedTask.Completed;

		TaskWindowGO.SetActive(true);
		Transform _tf = TaskWindowGO.transform;
		HelpUI.ChildTxt(_tf, "Text").text = _done ? OpenedTask.AfterText : OpenedTask.BeforeText;
		HelpUI.ChildTxt(_tf, "Task").text = Localiz.GetStoryTaskText(OpenedTask, _done ? StoryTaskLocalizTypeE.Explanation : StoryTaskLocalizTypeE.Long);
		HelpUI.ChildTxt(_tf, "Reward").text = string.Format(Localiz.Native("Награда: {0}"), GetRewardText(OpenedTask));
		HelpUI.ChildTxt(_tf.Find("Button"), "Text").text = _done ? Localiz.Native("ЗАБРАТЬ НАГРАДУ") : Localiz.Native("ПРИНЯТО");
	}

	// кнопка окна: у выполненного задания забираем награду, иначе просто закрываем
	public void TakeRewardHandler()
	{
		if (TutorC.IsActive())
		{
			if (TutorC.IsATStep(TStepE.S4_AboutStoryTasks))
				TutorC.OpenStep(TStepE.S4_AfterStoryTasks);
			else return;
		}

		HideTaskWindow();

		if (OpenedTask.Completed)
		{
			GameController _gc = RT_UIController.Instance.GC;
			StoryTaskController.Instance.TakeReward(OpenedTask, _gc);
			_gc.NewUIControl.OpenInformationWindow(string.Format(Localiz.Native("Награда {0} получена!"), GetRewardText(OpenedTask)), true);
			FillStoryTaskList();
		}
	}

	public bool IsTaskWindowOpened()
	{
		return TaskWindowGO.active;
	}

	public void HideTaskWindow()
	{
		TaskWindowGO.SetActive(false);
	}

	string GetRewardText(StoryTaskData _task)
	{
		return _task.RewardType == StoryTaskRewardTypeE.Gold ? Localiz.Gold(_task.RewardValue) : Localiz.Money(_task.RewardValue);
	}
}
