// The race scenes' tables and the prefabs they load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTables
{
	// A mesh of the size the code measures (road pieces, reflection boxes, traffic models).
	static Action<MeshFilter> Size(float x, float y, float z) { return f => f.mesh = new Mesh { bounds = new Bounds { size = new Vector3(x, y, z) } }; }

	static Obj[] RaceScene()
	{
		return new[]
		{
			new Obj("RaceLoader").With<RT_LoadingRaceController>(),
			new Obj("Main Camera").With<Camera>(),
			new Obj("DebugCamera").With<Camera>(),
			new Obj("RBPart1", new Obj("Box").With(Size(0, 200, 0))),
			new Obj("RBPart2", new Obj("Box").With(Size(0, 200, 0))),
			new Obj("GlobalReflections"),
			new Obj("RoadParent", new Obj("Road1", new Obj("ROAD 4 BAZA 1").With(Size(0, 150, 0))), new Obj("Road2", new Obj("ROAD 4 BAZA 1").With(Size(0, 150, 0)))),
			// Found by its tag, so it stays active; its parts open when a story scene is made.
			new Obj("StoryPattern", new Obj("Phone").Off(), new Obj("Real").Off(), new Obj("BackLine").With<UIStoryContinueButtonWrapper>().Off()).Tagged("StoryPattern"),
		};
	}

	static Dictionary<string, Func<Obj>> RacePrefabs()
	{
		var d = new Dictionary<string, Func<Obj>>
		{
			["RaceSceneBlock"] = () => new Obj("RaceSceneBlock",
				new Obj("RaceUI", Closed("FullLoadingWindowGO", "InformationWindowGO", "PP_WindowGO", "IsntEnoughWindowTF", "BossBeatedWindow",
					"PauseMenu", "EnterExitTaskWindow", "NextObjectNotify"))
					{ Children = { new Obj("FinalWindow", new Obj("Objects", new Obj("Tasks", new Obj("1"), new Obj("2"), new Obj("3")))).Off(), new Obj("ContinueRaceWindowGO", new Obj("Buttons", new Obj("GoldButton"), new Obj("VideoAdButton")), new Obj("ContinueRaceWindowTimer").With<Text>()).Off().With<RT_ContinueRaceAnimTimer>()
						// The clip counts down from 9: a second later 8, and on to 0, which ends the race.
						.With<Animator>(a => a.clipEvents["ContinueRaceWindow"] = Enumerable.Range(1, 9).Select(t => ((float)t, "ChangeTimer", 9 - t)).ToArray()), new Obj("Nitro", new Obj("NitroFillLine"), new Obj("NitroButton").Tagged("NitroButton")) } }
					.With<RT_RaceUIController>(u =>
					{
						u.NitroFillLine = SceneBuilder.Go("RaceSceneBlock/RaceUI/Nitro/NitroFillLine").GetComponent<Image>();
						u.ContinueRaceWindowTimer = SceneBuilder.Get<Text>("RaceSceneBlock/RaceUI/ContinueRaceWindowGO/ContinueRaceWindowTimer");
					}),
				new Obj("Road").With<RoadController>().With<PrototypeController>(p => { p.ParamsSliders = new Slider[5]; p.ParamsValues = new Text[5]; }),
				new Obj("Traffic").With<TrafficController>(),
				new Obj("Input", Controls("ControlModesTFs_0"), Controls("ControlModesTFs_1"), Controls("ControlModesTFs_2"))
					.With<InputController>(i => i.ControlModesTFs = new Transform[3]),
				new Obj("Sound").With<RT_MusicController>().With<RT_RaceSoundController>(s =>
				{
					s.WindClips = s.HitClips = s.CrashClips = s.LongHornClips = new AudioClip[1];
					s.FinalWindowSounds = new AudioClip[(int)E_FWSound.None];
				}),
				new Obj("Story").With<StoryDatabase>(),
				Tutorial("TOutlineTryLeft", "TOutlineTryRight", "TOutlineTryBrake", "TOutlineTryNitro1", "TOutlineTryNitro2"))
				.With<RT_RaceController>().With<RTPerfomanceAnalyzer>().With<RT_RaceTaskController>(),
			["RaceSceneCarBlock"] = () => new Obj("RaceSceneCarBlock", new Obj("CarController").With<CarSoundController>().With<CarController>(c =>
			{
				c.AccelCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 0.5f), new Keyframe(0.5f, 0.8f), new Keyframe(1f, 1f));
				c.RivalsColors = new Color[1];
			})),
			["TrafficCarTrigger"] = () => new Obj("TrafficCarTrigger").Tagged("TrafficTrigger").With<BoxCollider>(b => b.isTrigger = true),
			["TaskTriggerPattern"] = () => new Obj("TaskTriggerPattern", new Obj("Trigger").With<BoxCollider>(b => b.isTrigger = true)),
			// A lane task's fail triggers, one unit long from their start, that the task stretches over its length: one over both lanes of the
			// normal direction (keep to the two opposite lanes), two over the outer lanes (keep to the central two).
			["OppositeTaskFailTrigger4way"] = () => new Obj("OppositeTaskFailTrigger4way", FailTrigger("Sprite1", 3.7f, 7.4f)),
			["CentralTaskFailTrigger4way"] = () => new Obj("CentralTaskFailTrigger4way", FailTrigger("Sprite1", -5.55f, 3.7f), FailTrigger("Sprite2", 5.55f, 3.7f)),
			["CheckpointTriggerPattern"] = () => new Obj("CheckpointTriggerPattern").Tagged("CheckpointTrigger").With<BoxCollider>(b => b.isTrigger = true),
		};
		foreach (string n in ("Ambulans 1,Ambulans 2,Bus 1,Bus 2,Bus school,Car 1,Car 2,Car 3,Car van,Fire Truck,Taxi 1,Taxi 2,Police 1,Police 2,Police 3,Police 4,Police 5,"
			+ "Truck 1,Truck 1 trailer,Truck 2,Truck 2 trailer,Truck 3,Truck 3 trailer,Truck 4,Truck 4 trailer,Truck 5,Truck 6").Split(','))
			d["TrafficPrefabs/" + n] = () => new Obj(n).With(Size(2f, 1.6f, n.Contains("Bus") || n.Contains("Truck") ? 10f : 4.5f));
		return d;
	}

	static Obj FailTrigger(string name, float x, float width)
	{
		return new Obj(name).Tagged("TaskFailTrigger").With<SpriteRenderer>().With<BoxCollider>(b => { b.isTrigger = true; b.center = new Vector3(x, 0f, 0.5f); b.size = new Vector3(width, 4f, 1f); });
	}

	// A control scheme with the buttons InputController finds by name.
	static Obj Controls(string name)
	{
		return new Obj(name, new Obj("LeftEventWrapper").With<UIButton>(), new Obj("RightEventWrapper").With<UIButton>(), new Obj("BrakeBottom").With<UIButton>());
	}
}
