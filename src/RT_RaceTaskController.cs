/*
 * Runs optional on-road tasks during a race. RT_RaceTaskController receives the car's Z position
 * through UpdateCarPosition. While no task is taken, it keeps one trigger ahead of the car and
 * drops it once passed. AcceptTask builds a RaceTaskData subclass for the trigger's type and opens
 * a slowed-time window that then starts the task. Each later update runs the task's own check
 * until the car reaches FinishZ or the task calls Fail or FinishTask; FinishTask then reports the
 * result, plays a sound and returns to wandering.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Base task: the road span to cover plus hooks for subclasses. Its Update does nothing and its
/// Finish reports failure.
/// </summary>
public class RaceTaskData
{
	public ERoadTaskType Type;
	public RT_RaceTaskController TaskC;
	public CarController CarC;
	public float StartZ;
	public float FinishZ;

	public RaceTaskData(TaskOnTheRoadData _data, float _length)
	{
		Type = _data.Type;
		StartZ = _data.ZPosition;
		FinishZ = StartZ + _length;


		// Found by type at construction, so a car and a task controller must exist in the scene
		// when any task is built.
		CarC = UnityEngine.Object.FindObjectOfType<CarController>();
		TaskC = UnityEngine.Object.FindObjectOfType<RT_RaceTaskController>();

		// Shortens FinishZ so the distance left from the car is a whole multiple of 50. Car at
		// 120, start 200, length 450: FinishZ is 650, remaining 530, 530 % 50 = 30, so FinishZ
		// becomes 620.
		FinishZ -= (FinishZ - CarC.CarTF.position.z) % 50;
	}

	public virtual void Update()
	{

	}

	public virtual void Fail()
	{
		TaskC.FailTask();
	}

	public float GetDistanceToEnd()
	{
		return FinishZ - CarC.CarTF.position.z;
	}

	/// <summary>
	/// Called whenever the task ends, on success or failure. It returns whether the task counts as
	/// done, and subclasses use it to remove their scene objects.
	/// </summary>
	public virtual bool Finish()
	{
		return false;
	}
}


public class RaceTaskDontBrake : RaceTaskData
{
	private InputController InputC;

	public RaceTaskDontBrake(TaskOnTheRoadData _data, float _length) : base(_data, _length)
	{
		InputC = CarC.GetInputC();
	}

	public override void Update()
	{
		// Any negative value from GetBrake fails the task at once. Reaching FinishZ without that
		// counts as success.
		if (InputC.GetBrake() < 0)
		{
			Fail();
			return;
		}

		base.Update();
	}
	
	public override bool Finish()
	{
		return true;
	}
}


public class RaceTaskTimeAttack : RaceTaskData
{
	public int TimeLimit;
	public float Timer;

	public RaceTaskTimeAttack(TaskOnTheRoadData _data, float _length, float _time) : base(_data, _length)
	{
		// Rounded to whole seconds, e.g. 12.4 becomes 12.
		TimeLimit = Mathf.RoundToInt(_time);
	}

	public override void Update()
	{
		Timer += Time.deltaTime;

		// Failure comes only from the timer passing the limit. Timer counts scaled time, and
		// reaching FinishZ first is success.
		if (Timer > TimeLimit)
		{
			Fail();
			return;
		}
	}
	
	public override bool Finish()
	{
		return true;
	}
}


public class RaceTaskStickOppositeLanes : RaceTaskData
{
	private Transform FailTrigger;	
	private float Timer;

	public RaceTaskStickOppositeLanes(TaskOnTheRoadData _data, float _length) : base(_data, _length)
	{
		// The trigger prefab is cloned at the task's Z on the road centre line and stretched along
		// Z to the task length.
		FailTrigger = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("OppositeTaskFailTrigger4way", typeof(GameObject)))).transform;
		FailTrigger.position = new Vector3(0, RoadController.RoadYpos, _data.ZPosition);
		Vector3 _size = FailTrigger.localScale;
		_size.z = _length;
		FailTrigger.localScale = _size;

		SpriteRenderer[] _sprites = new SpriteRenderer[]{FailTrigger.Find("Sprite1").gameObject.GetComponent<SpriteRenderer>()};
		for (int i = 0; i < _sprites.Length; i++)
		{
			// The texture repeats 6 times per 100 units, so a length of 450 gives a V scale of 27.
			_sprites[i].material.SetTextureScale("_MainTex", new Vector2(1, _length / 100 * 6));
		}
	}

	public void CollisionWithFailTrigger()
	{
		// The controller forwards every contact with the fail trigger here while this task is
		// active, and each one fails the task.
		if (Timer >= 0)
			Fail();
	}

	public override void Update()
	{
		Timer += Time.deltaTime;
	}

	/// <summary>
	/// Removes the trigger on success and on failure alike. It always returns true, so failure only
	/// arrives through Fail.
	/// </summary>
	public override bool Finish()
	{
		UnityEngine.Object.Destroy(FailTrigger.gameObject);
		return true;
	}
}

public class RaceTaskStickCentralLanes : RaceTaskData
{
	private Transform FailTrigger;	
	private float Timer;

	public RaceTaskStickCentralLanes(TaskOnTheRoadData _data, float _length) : base(_data, _length)
	{
		FailTrigger = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("CentralTaskFailTrigger4way", typeof(GameObject)))).transform;
		FailTrigger.position = new Vector3(0, RoadController.RoadYpos, _data.ZPosition);
		Vector3 _size = FailTrigger.localScale;
		_size.z = _length;
		FailTrigger.localScale = _size;
		
		SpriteRenderer[] _sprites = new SpriteRenderer[]{FailTrigger.Find("Sprite1").gameObject.GetComponent<SpriteRenderer>(), FailTrigger.Find("Sprite2").gameObject.GetComponent<SpriteRenderer>()};
		for (int i = 0; i < _sprites.Length; i++)
		{
			// Both sprites repeat 12 times per 100 units, so a length of 450 gives 54.
			_sprites[i].material.SetTextureScale("_MainTex", new Vector2(1, _length / 100 * 12));
		}
	}

	public void CollisionWithFailTrigger()
	{
		if (Timer >= 0)
			Fail();
	}

	public override void Update()
	{
		Timer += Time.deltaTime;
	}

	public override bool Finish()
	{
		UnityEngine.Object.Destroy(FailTrigger.gameObject);
		return true;
	}
}


public class RaceTaskAverageSpeed : RaceTaskData
{
	public int NeccessarySpeed;
	public float AverageSpeed;

	private List<float> RecordedSpeed;
	private float IntervalTimer;

	public RaceTaskAverageSpeed(TaskOnTheRoadData _data, float _length, float _nec_speed) : base(_data, _length)
	{
		NeccessarySpeed = Mathf.RoundToInt(_nec_speed);
		RecordedSpeed = new List<float>();
	}


	public override void Update()
	{
		// Takes a speed sample at most every 0.25 s of scaled time. IntervalTimer starts at 0, so
		// the first update samples at once.
		IntervalTimer -= Time.deltaTime;
		if (IntervalTimer <= 0)
		{
			RecordedSpeed.Add(CarC.GetCurrentSpeedKMH());
			IntervalTimer = 0.25f;
		}

		AverageSpeed = CalculateAverageSpeed();
	}

	private float CalculateAverageSpeed()
	{
		float _sum = 0;
		for (int i = 0; i < RecordedSpeed.Count; i++)
		{
			_sum += RecordedSpeed[i];
		}

		return _sum / RecordedSpeed.Count;
	}

	public override bool Finish()
	{
		// Compares the unweighted mean of the samples with the target. Samples 80, 100 and 120
		// average 100, which passes a target of 100.
		return CalculateAverageSpeed() >= NeccessarySpeed;
	}
}


public class RaceTaskFollowCheckpoints : RaceTaskData
{
	private GameObject CheckpointPattern;
	private Transform NextCheckpointTF;

	public int TotalCheckpointsCount;
	public int PassedCheckpointsCount;
	private float LastCheckpointZ;
	private int NextCheckpointLine;

	private float CheckpointStep;


	public RaceTaskFollowCheckpoints(TaskOnTheRoadData _data, float _length, int _checkpoints_count) : base(_data, _length)
	{
		// Inactive template that each checkpoint is cloned from; Finish destroys it.
		CheckpointPattern = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CheckpointTriggerPattern", typeof(GameObject)));
		CheckpointPattern.SetActive(false);

		TotalCheckpointsCount = _checkpoints_count;
		LastCheckpointZ = _data.ZPosition;
		// The step is 95% of an even split, so the last checkpoint sits short of the task end.
		// Length 500 with 4 checkpoints gives a step of 118.75, placing them at start + 118.75,
		// 237.5, 356.25 and 475.
		CheckpointStep = _length / _checkpoints_count * 0.95f;

		CreateNextCheckpoint();
	}

	private void CreateNextCheckpoint()
	{
		// A lane from 0 to 3 (the upper bound is excluded), used as an index into
		// RoadController.RoadLineXs.
		int _line = UnityEngine.Random.RandomRange(0, 4);
		NextCheckpointLine = _line;

		float _playerZ = CarC.CarTF.position.z;
		float _ypos = RoadController.RoadYpos;
		float _xpos = RoadController.RoadLineXs[_line];

		float _zpos = LastCheckpointZ + CheckpointStep;
		LastCheckpointZ = _zpos;

		NextCheckpointTF = GameObject.Instantiate(CheckpointPattern).transform;
		NextCheckpointTF.position = new Vector3(_xpos, _ypos, _zpos);
		// The clone is activated after placement, because the template it copies is inactive.
		NextCheckpointTF.gameObject.SetActiveRecursively(true);
	}
	
	public void CheckpointPassed()
	{
		UnityEngine.Object.Destroy(NextCheckpointTF.gameObject);
		PassedCheckpointsCount ++;
		
		// The task completes on its last checkpoint through TaskC.FinishTask. The controller does
		// not end this type at FinishZ.
		if (PassedCheckpointsCount == TotalCheckpointsCount)
		{
			TaskC.FinishTask();
		}
		else
		{
			CreateNextCheckpoint();
		}
	}

	public override void Update()
	{
		float _pz = CarC.CarTF.position.z;

		if (NextCheckpointTF != null)
		{
			// The lane hint shows while the checkpoint is more than 50 units ahead, and is cleared
			// when the car is closer.
			int _dist = Mathf.RoundToInt(NextCheckpointTF.position.z - _pz);
			if (_dist > 50)
			{
				TaskC.RC.UIC.SetNextObjectInfo(NextCheckpointLine, Localiz.Distance(_dist));
			}
			else
			{
				TaskC.RC.UIC.SetNextObjectInfo(-1, string.Empty);
			}

			// A checkpoint left more than 10 units behind fails the task, e.g. checkpoint at 300
			// with the car at 311.
			if (NextCheckpointTF.position.z < _pz - 10)
			{
				Fail();
				return;
			}
		}
	}
	
	/// <summary>
	/// Always returns true. Missed checkpoints fail through Fail instead of through this result.
	/// </summary>
	public override bool Finish()
	{
		if (NextCheckpointTF != null)
			UnityEngine.Object.Destroy(NextCheckpointTF.gameObject);
		NextCheckpointTF = null;
		
		UnityEngine.Object.Destroy(CheckpointPattern.gameObject);
		return true;
	}
}

public class RaceTaskOvertake : RaceTaskData
{
	public int OvertakesCount;
	public int OvertakedCars;


	public RaceTaskOvertake(TaskOnTheRoadData _data, float _length, int _nec_count) : base(_data, _length)
	{
		OvertakesCount = _nec_count;
	}

	public override void Update()
	{
	}

	
	public void OvertakeHandler()
	{
		OvertakedCars ++;
		// Equality finishes the task once, on exactly the required overtake. If FinishZ comes
		// first, Finish decides with >=.
		if (OvertakedCars == OvertakesCount )
		{
			TaskC.FinishTask();
		}
	}
	
	public override bool Finish()
	{
		return OvertakedCars >= OvertakesCount;
	}
}

/// <summary>
/// A task trigger placed on the road, before the player accepts it.
/// </summary>
public class TaskOnTheRoadData
{
	public string ID;
	public ERoadTaskType Type;
	public GameObject TriggerGO;
	public float ZPosition;
	public int Line;

	public TaskOnTheRoadData(GameObject _pattern, Vector3 _position, ERoadTaskType _type, int _line)
	{
		Type = _type;
		ZPosition = _position.z;

		// Each task clones the pattern. The clone's first child is the trigger, and
		// DestroyTaskOnTheRoad removes the clone through the trigger's parent.
		Transform _instance = UnityEngine.Object.Instantiate(_pattern).transform;
		_instance.position = _position;
		

		// In promo mode the trigger is placed but left inactive.
		if (MakePromoMode.Active)
		{
			_instance.gameObject.SetActiveRecursively(false);
		}
		else
		{
			_instance.gameObject.SetActiveRecursively(true);
		}

		TriggerGO = _instance.GetChild(0).gameObject;

		// The ID, both object names and the tag come from the task type, e.g.
		// "TaskOnTheRoad:TimeAttack".
		string _name = ID = "TaskOnTheRoad:" + Type.ToString();
		_instance.gameObject.name = _name;
		TriggerGO.name = _name;
		

		TriggerGO.tag = "TaskTrigger";

		Line = _line;
	}
}

public class RT_RaceTaskController : MonoBehaviour
{
	[HideInInspector]
	public RoadController RC;

	private RT_RaceController GC;


	/// <summary>
	/// Wandering: no task taken. Waiting: the accept window is open. DoingTask: ActiveTask is
	/// updated on each position update.
	/// </summary>
	private ETaskMode Mode;
	/// <summary>
	/// Holds at most one trigger. Only index 0 is read, and removal replaces the whole list.
	/// </summary>
	private List<TaskOnTheRoadData> CurrentTasksOnRoad;
	private GameObject TaskTriggerPattern;
	
	private RaceTaskData ActiveTask;
	private GrindRaceBalanceData BalanceData;
	private List<ERoadTaskType> CompletedTasks;
	private Coroutine AcceptTaskWindowCoroutine;


	public void Init(RoadController _rc, RT_RaceController _gc, GrindRaceBalanceData _balance_data)
	{
		RC = _rc;
		GC = _gc;
		BalanceData = _balance_data;

		Mode = ETaskMode.Wandering;
		// An inactive template at the origin. Each TaskOnTheRoadData clones it and sets the
		// clone's active state.
		TaskTriggerPattern = UnityEngine.Object.Instantiate((GameObject)Resources.Load("TaskTriggerPattern", typeof(GameObject)));
		TaskTriggerPattern.SetActive(false);

		TaskTriggerPattern.transform.position = Vector3.zero;
		
		CurrentTasksOnRoad = new List<TaskOnTheRoadData>();
		CompletedTasks = new List<ERoadTaskType>();
	}

	/// <summary>
	/// Returns [short, long] descriptions. With a task active, both come from that task. Otherwise
	/// the next trigger gives only a short description, and only while it is 0 to 300 units ahead.
	/// In all other cases both lists are empty.
	/// </summary>
	public List<string>[] GetTaskInformation()
	{
		List<string> _short_description = new List<string>();
		List<string> _description = new List<string>();
		    
		if (ActiveTask != null)
		{
			List<string>[] _info_data = Localiz.GetCurrentTaskInformation(ActiveTask);
			_short_description = _info_data[0];
			_description = _info_data[1];
		}
		else if (CurrentTasksOnRoad.Count > 0 && CurrentTasksOnRoad[0] != null)
		{
			TaskOnTheRoadData _nearest_task = CurrentTasksOnRoad[0];
			float _z = _nearest_task.ZPosition - RC.CarTF.position.z;
			if (_z > 0 && _z < 300)
			{
				_short_description = Localiz.GetNextTaskInformation(_nearest_task.Type);
			}
		}

		return new List<string>[]{_short_description, _description};
	}


	private float CalculateRandomTaskInterval()
	{
		float _interval = UnityEngine.Random.RandomRange(BalanceData.Data.Mintaskinterval, BalanceData.Data.Maxtaskinterval);
		Debug.Log("CalculateRandomTaskInterval " + _interval);
		return _interval;
	}

	private float CalculateRandomTaskLength()
	{
		float _length = UnityEngine.Random.RandomRange(BalanceData.Data.Mintasklength, BalanceData.Data.Maxtasklength);
		Debug.Log("CalculateRandomTaskLength " + _length);

		// Rounds down to a multiple of 50, e.g. 437 becomes 400.
		_length -= _length % 50;
		Debug.Log("CalculateRandomTaskLength " + _length);
		return _length;
	}
	
	public void CreateTaskOnTheRoad(float _car_z)
	{
		Debug.Log("!CreateTaskOnTheRoad " + _car_z);

		bool _first_tutor_task = TutorC.IsATStage(TStageE.LearningInGrindRace) && !TutorC.IsGrindRaceFirstTaskCompleted;

		// Draws an int from 1 up to one less than the number of ERoadTaskType names and casts it,
		// so 0 is never drawn.
		ERoadTaskType _type = (ERoadTaskType)UnityEngine.Random.RandomRange(1, Enum.GetNames(typeof(ERoadTaskType)).Length);
		if (_first_tutor_task)
			_type = ERoadTaskType.TimeAttack;


		int _line;
		int _min = 0;
		int _max = 4;
		// Lane range per type, with the upper bound excluded: central tasks use lanes 1 to 2,
		// opposite-lane tasks 0 to 1, and others 0 to 3.
		if (_type == ERoadTaskType.StickCentralLanes)
		{
			_min = 1;
			_max = 3;
		}
		else if (_type == ERoadTaskType.StickOppositeLanes)
		{
			_max = 2;
		}
		_line = UnityEngine.Random.RandomRange(_min, _max);


		float _ypos = RoadController.RoadYpos;
		float _xpos = RoadController.RoadLineXs[_line];
		float _zpos = _car_z + CalculateRandomTaskInterval();

		// The first tutorial task appears 25 units ahead in the car's own lane. During the rest of
		// the tutorial, tasks appear 200 units ahead instead of at a random interval.
		if (_first_tutor_task)
		{
			Debug.Log("_first_tutor_task " + _first_tutor_task);
			_line = RC.CarC.GetLineID();
			_xpos = RoadController.RoadLineXs[_line];
			_zpos = _car_z + 25;
		}
		else if (TutorC.IsActive())
		{
			_zpos = _car_z + 200;
		}

		TaskOnTheRoadData _data = new TaskOnTheRoadData(TaskTriggerPattern, new Vector3(_xpos, _ypos, _zpos), _type, _line);
		CurrentTasksOnRoad.Add(_data);
		return;
	}
	
	/// <summary>
	/// Removes the whole trigger clone and empties the list. By default it also reports a skip to
	/// the race controller; StartTask passes false because the task is being taken.
	/// </summary>
	private void DestroyTaskOnTheRoad(bool _skip = true)
	{
		UnityEngine.Object.Destroy(CurrentTasksOnRoad[0].TriggerGO.transform.parent.gameObject);
		CurrentTasksOnRoad = new List<TaskOnTheRoadData>();
		if (_skip)
			GC.FailOrSkipTaskHandler();
	}

	public void AcceptTask(string _id)
	{
		Debug.Log("!!! AcceptTask " + _id);

		TaskOnTheRoadData _data = CurrentTasksOnRoad[0];

		float _length = CalculateRandomTaskLength();
		bool _first_tutor_task = TutorC.IsATStage(TStageE.LearningInGrindRace) && !TutorC.IsGrindRaceFirstTaskCompleted;

		switch (_data.Type)
		{
			case ERoadTaskType.DontBrake: ActiveTask = new RaceTaskDontBrake(_data, _length); break;
			case ERoadTaskType.TimeAttack: 
			{
				if (_first_tutor_task)
					_length = 400;

				// Divides the length by the balance speed converted from km/h by 3.6. Length 500
				// at 90 gives 500 / 25 = 20 s, and the first tutorial task doubles that to 40 s.
				float _time = _length / (BalanceData.Data.Avgspeedtask / 3.6f);
				if (_first_tutor_task)
					_time *= 2;

				ActiveTask = new RaceTaskTimeAttack(_data, _length, _time); 
				break;
			}
			case ERoadTaskType.StickOppositeLanes: ActiveTask = new RaceTaskStickOppositeLanes(_data, _length); break;
			case ERoadTaskType.StickCentralLanes: ActiveTask = new RaceTaskStickCentralLanes(_data, _length); break;
			case ERoadTaskType.AchieveAverageSpeed: ActiveTask = new RaceTaskAverageSpeed(_data, _length, BalanceData.Data.Avgspeedtask); break;
			case ERoadTaskType.FollowCheckpoints: 
			{
				// The max is raised by 1 because integer RandomRange excludes it, so both balance
				// bounds can be drawn.
				int _checkpoints_count = UnityEngine.Random.RandomRange(BalanceData.Data.Mincheckpointscount, BalanceData.Data.Maxcheckpointscount + 1);
				ActiveTask = new RaceTaskFollowCheckpoints(_data, _length, _checkpoints_count); 
				break;
			}
			case ERoadTaskType.OvertakeSomeCars: 
			{
				int _overtakes_count = UnityEngine.Random.RandomRange(BalanceData.Data.Minovertakescount, BalanceData.Data.Maxovertakescount + 1);
				ActiveTask = new RaceTaskOvertake(_data, _length, _overtakes_count); 
				break;
			}
			default: ActiveTask = new RaceTaskData(_data, _length); break;
		}


		// In the tutorial the window opens from the tutorial step's callback, and that coroutine
		// is not stored, so FinishTask cannot stop it.
		if (TutorC.IsActive() && !TutorC.IsGrindRaceFirstTaskCompleted)
		{
			TutorC.OpenStep(TStepE.S3_Introduce3, ()=>
			{
				StartCoroutine(ShowAcceptTaskWindow(Localiz.GetTaskShortName(ActiveTask.Type), Localiz.GetAcceptWindowTaskInformation(ActiveTask), _id));
			});
		}
		else
		{
			AcceptTaskWindowCoroutine = StartCoroutine(ShowAcceptTaskWindow(Localiz.GetTaskShortName(ActiveTask.Type), Localiz.GetAcceptWindowTaskInformation(ActiveTask), _id));
		}
		// Disables the trigger so it stops firing while the window is open. The clone itself is
		// destroyed when the task starts.
		CurrentTasksOnRoad[0].TriggerGO.SetActive(false);
	}

	private void StartTask(string _id)
	{
		Mode = ETaskMode.DoingTask;
		DestroyTaskOnTheRoad(false);
	}

	

	public void CheckpointPassed()
	{
		if (ActiveTask.Type == ERoadTaskType.FollowCheckpoints)
		{
			((RaceTaskFollowCheckpoints)ActiveTask).CheckpointPassed();
		}
	}

	public void CollisionWithFailTrigger()
	{
		if (ActiveTask == null)
			return;

		if (ActiveTask.Type == ERoadTaskType.StickOppositeLanes)
		{
			((RaceTaskStickOppositeLanes)ActiveTask).CollisionWithFailTrigger();
		}
		else if (ActiveTask.Type == ERoadTaskType.StickCentralLanes)
		{
			((RaceTaskStickCentralLanes)ActiveTask).CollisionWithFailTrigger();
		}
	}

	public void FailTask()
	{
		FinishTask(true);
	}


	public void OvertakeHandler()
	{
		if (ActiveTask != null && ActiveTask.Type == ERoadTaskType.OvertakeSomeCars)
		{
			((RaceTaskOvertake)ActiveTask).OvertakeHandler();
		}
	}

	/// <summary>
	/// Shared ending for success, failure through FailTask, and reaching FinishZ. On failure Finish
	/// is still called so the task removes its objects, but its result is ignored. Success records
	/// the type and notifies the race controller with clip 1; failure plays clip 2 and reports a
	/// fail or skip.
	/// </summary>
	public void FinishTask(bool _fail = false)
	{
		Mode = ETaskMode.Wandering;

		if (AcceptTaskWindowCoroutine != null)
			StopCoroutine(AcceptTaskWindowCoroutine);

		bool _success;
		if (!_fail)
			_success = ActiveTask.Finish();
		else
		{
			ActiveTask.Finish();
			_success = false;
		}

		// The result window shows outside the tutorial or after the first Grind task is done, and
		// never once the race controller reports a crash.
		if (!TutorC.IsActive() || TutorC.IsActive() && TutorC.IsGrindRaceFirstTaskCompleted)
		{
			if (!GC.Crashed)
				StartCoroutine(ShowFinishTaskWindow(_success));
		}

		if (_success)
		{
			CompletedTasks.Add(ActiveTask.Type);

			GC.CompleteTaskHandler();
			
			RT_RaceSoundController.Instance.PlayTaskClip(1);
		}
		else
		{
			RT_RaceSoundController.Instance.PlayTaskClip(2);
			GC.FailOrSkipTaskHandler();
		}

		ActiveTask = null;
	}
	
	public List<ERoadTaskType> GetCompletedTasksList()
	{
		return CompletedTasks;
	}

	/// <summary>
	/// Plays the "got" clip and slows time to 0.05 while counting down from 3 to 1. WaitForSeconds
	/// uses scaled time, so each 0.05 s step lasts about 1 s of real time. Time scale is then
	/// restored and the task starts.
	/// </summary>
	private IEnumerator ShowAcceptTaskWindow(string _short_name, string _description, string _id)
	{
		RT_RaceSoundController.Instance.PlayTaskClip(0);

		Mode = ETaskMode.Waiting;

		Time.timeScale = 0.05f;
		for (int i = 3; i > 0;i --)
		{
			RC.UIC.ShowEnterExitTaskWindow(_short_name, _description, true, i);
			yield return new WaitForSeconds(0.05f);
		}
		RC.UIC.HideEnterExitTaskWindow();
		Time.timeScale = 1f;

		StartTask(_id);
		AcceptTaskWindowCoroutine = null;
		yield return null;
	}

	/// <summary>
	/// Same slowed three-step countdown for the result message, without a sound.
	/// </summary>
	private IEnumerator ShowFinishTaskWindow(bool _success)
	{
		Time.timeScale = 0.05f;
		for (int i = 3; i > 0;i --)
		{
			RC.UIC.ShowEnterExitTaskWindow(string.Empty, _success ? Localiz.Native("ЗАДАНИЕ ВЫПОЛНЕНО!") : Localiz.Native("ЗАДАНИЕ ПРОВАЛЕНО!"), false, i);
			yield return new WaitForSeconds(0.05f);
		}
		RC.UIC.HideEnterExitTaskWindow();
		Time.timeScale = 1f;
		yield return null;
	}

	/// <summary>
	/// Drops the task without calling Finish, so no result window, sound or race-controller
	/// callback follows.
	/// </summary>
	public void CancelCurrentTask()
	{
		Mode = ETaskMode.Wandering;
		ActiveTask = null;
	}


	
	public void UpdateCarPosition(float _z)
	{
		// Does nothing before Init creates the list. In Waiting mode nothing runs either.
		if (CurrentTasksOnRoad == null)
			return;
		
		if (Mode == ETaskMode.Wandering)
		{
			if (CurrentTasksOnRoad.Count == 0)
			{
				// A new trigger is spawned only outside the tutorial or after the first Grind task
				// is done; the first tutorial task is created elsewhere.
				if (!TutorC.IsActive() || TutorC.IsGrindRaceFirstTaskCompleted)
					CreateTaskOnTheRoad(_z);
			}
			else
			{
				// A trigger the car has passed by more than 5 units is dropped as skipped. The
				// next call then creates a new one.
				if (CurrentTasksOnRoad[0].ZPosition + 5 < _z)
				{
					DestroyTaskOnTheRoad();

					return;
				}


				TaskOnTheRoadData _data = CurrentTasksOnRoad[0];
				float _dist = _data.ZPosition - _z;
				// The lane and distance hint shows only between 50 and 300 units ahead.
				if (_dist > 50 && _dist < 300)
				{
					RC.UIC.SetNextObjectInfo(_data.Line, Localiz.Distance(_dist));
				}
				else
				{
					RC.UIC.SetNextObjectInfo(-1, string.Empty);
				}
			}
		}
		else if (Mode == ETaskMode.DoingTask)
		{
			// The task's Update may end it through Fail, which sets ActiveTask to null, hence the
			// check that follows.
			ActiveTask.Update();
			if (ActiveTask == null)
				return;
			
			int _dist = Mathf.RoundToInt(ActiveTask.FinishZ - _z);
			// Reaching FinishZ completes every type except checkpoints. FinishZ 620 with the car
			// at 619.6 rounds to 0 and finishes.
			if (_dist <= 0 && ActiveTask.Type != ERoadTaskType.FollowCheckpoints)
			{
				FinishTask();
				return;
			}
		}
	}
}

/// <summary>
/// Data for one UI animation step: the action to perform, its delay and duration, the final-window
/// sound paired with it, and a flag marking it as not skippable.
/// </summary>
public class RT_UIAnimComb
{
	public System.Action<float> Perfomer;
	public float Duration;
	public float Delay;
	public E_FWSound Sound;
	public bool UnableToSkip;

	public RT_UIAnimComb(E_FWSound _sound, System.Action<float> _performer, float _delay, float _duration, bool _unable_to_skip = false)
	{
		Perfomer = _performer;
		Duration = _duration;
		Delay = _delay;
		Sound = _sound;
		UnableToSkip = _unable_to_skip;
	}
}
