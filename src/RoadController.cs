/*
 * Builds an endless road by placing randomly chosen road prefabs end to end along Z as the camera
 * advances, and moves the camera to follow the car. Init must run first: it wires the race, car,
 * UI and traffic controllers, prepares two reflection-box segments and deactivates every child of
 * RoadParent so they serve as the prefab pool. LateUpdate keeps the camera a fixed distance behind
 * the car or drifts it forward after a crash. It also appends a road part when the visible range
 * nears the current part's end, leapfrogs the two reflection segments, and disables the previous
 * part once the car has passed it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

//**************************************************
//
// Script that operates the generation of race road 
//
//**************************************************
public class RoadController : MonoBehaviour {
	#region variables
	public static float RoadYpos = -7.4f;
	//Road lines pos on the horizontal axis
	public static float[] RoadLineXs = { -5.5f,  -1.9f, 1.9f, 5.5f };
	public static float SteerXLimit = 6.2f;

	[HideInInspector]
	public CarController CarC;

	[HideInInspector]
	public RT_RaceController GC;

	[HideInInspector]
	public RT_RaceUIController UIC;

	[HideInInspector]
	public RT_RaceTaskController TaskC;

	[HideInInspector]
	public Transform CameraTF;

	[HideInInspector]
	public Transform CarTF;
		
	Transform RoadParent;

	GameObject[] RoadPrefabs;

	Transform[] RB_Parts;
	float rbPartLength;
	int FarthestRBIndex;
	float CAR_CAMERA_OFFSET;

	List<RoadPartInfo> ActiveRoadParts;

	float CurrentRoadPartStartZ;
	float CurrentRoadPartLength;
	Transform CurrentRoadPartTF;
	float PreviousRoadPartMaxZ;
	Transform PreviousRoadPartTF;
	int CurrentRoadID;

	float CurrentMaxVisibleZ;

	// Boss params
	float BossSpeed;
	float BossDistanceInterval;
	float DistanceToNextBoss;
	float TimerToNextBoss;

	Transform RoadEtalon;

	bool CameraIsFreezed;
	float CameraCrashEffectTimer;
	float CameraCrashEffectSpeedMS;

	Transform GlobalReflectionsBox;
	bool FreezeGlobalReflectionBox;
	#endregion

	#region events
	//Scene start initialization
	public void Init(Transform _car_tf, RT_RaceTaskController _task_c) {
		//Data
		BeforeRaceInfo info = MiddleSceneData.BeforeRaceData;

		//Prototype controller
		PrototypeController pc = gameObject.GetComponent<PrototypeController>();
		pc.Load();

		GC = FindObjectOfType(typeof(RT_RaceController)) as RT_RaceController;
		CarC = FindObjectOfType(typeof(CarController)) as CarController;
		UIC = FindObjectOfType(typeof(RT_RaceUIController)) as RT_RaceUIController;
		UIC.Init(this);
		TaskC = _task_c;
		CameraTF = GameObject.Find("Main Camera").transform;

		CarTF = _car_tf;

		//Car controller parameters
		float[] crparams = info.CurrentParams;
		// On a reload after a race, car parameters are recomputed from health reduced per recorded
		// crash and floored at 0.25; e.g. health 1.0 with 3 crashes at 0.2 each gives 0.4, while 5
		// crashes give 0.25.
		if (info.RaceIsReloaded && MiddleSceneData.AfterRaceData != null) {
			AfterRaceInfo ainfo = MiddleSceneData.AfterRaceData;
			float health = info.CarHealth - ainfo.CrashCount * info.DamageByOneCrash;
			if (health < 0.25f) {
				health = 0.25f;
			}

			crparams = BalanceDB.CalculateCarParametersWithNA(info.UpgradesLevel, info.CarDBInfo, health);
		}

		CarC.Init(7f, 2, info.CarDBInfo, info.VisTunData, crparams[0], crparams[2], crparams[1], 20f, string.Empty, null);

		TrafficController.Instance.Init(4, 4, 4, CarTF, CameraTF, 50f);

		if (MakePromoMode.Video && MakePromoMode.Active) {
			TrafficController.Instance.IncreaseDensityDiffLevel();
		}

		RB_Parts = new Transform[2];
		RB_Parts[0] = GameObject.Find("RBPart1").transform;
		RB_Parts[1] = GameObject.Find("RBPart2").transform;
		// The texture is chosen by the race location name in lower case and applied to the Box
		// child of both segments.
		Texture tex = Resources.Load("ReflectionBoxes/" + GC.Location.ToString().ToLower(), typeof(Texture)) as Texture;
		for (int i = 0; i < RB_Parts.Length; ++i) {
			MeshRenderer mr = RB_Parts[i].Find("Box").gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			Material mat = mr.material;
			mat.SetTexture("_MainTex", tex);
			mr.material = mat;
		}

		if (SettingsController.Data.MBState) {
			MotionBlur mb = CameraTF.gameObject.AddComponent(typeof(MotionBlur)) as MotionBlur;
			mb.shader = Shader.Find("Hidden/MotionBlur");
			mb.blurAmount = MakePromoMode.Active ? 0.75f : 0.53f;
			mb.enabled = true;
		}

		GlobalReflectionsBox = GameObject.Find("GlobalReflections").transform;

		// The length is the Box mesh's Y extent times its world Y scale; only the first segment is
		// measured, and the value is used for both.
		rbPartLength = (RB_Parts[0].Find("Box").gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh.bounds.size.y * RB_Parts[0].Find("Box").lossyScale.y;
		FarthestRBIndex = 1;

		ActiveRoadParts = new List<RoadPartInfo>();

		float clen = info.CarLength;
		// Cars longer than 4.5 push the camera further back by the excess divided by 1.5; e.g.
		// length 6 adds 1, giving an offset of 10.8.
		float addLen = clen > 4.5f ? (clen - 4.5f) / 1.5f : 0f;
		CAR_CAMERA_OFFSET = 9.8f + addLen;

		RoadParent = GameObject.Find("RoadParent").transform;

		// The first child serves as a position template and also belongs to the prefab pool, since
		// the loop below starts at index 0.
		RoadEtalon = RoadParent.GetChild(0);
		RoadEtalon.gameObject.SetActiveRecursively(false);

		RoadPrefabs = new GameObject[RoadParent.childCount];
		for (int i = 0; i < RoadParent.childCount; ++i) {
			Transform roadTF = RoadParent.GetChild(i);
			RoadPrefabs[i] = roadTF.gameObject;
			roadTF.gameObject.SetActiveRecursively(false);
		}
	
		CurrentRoadPartStartZ = 0f;
		CurrentRoadPartLength = 0f;
		// -1 matches no prefab index, so the first UpdateRoadParts call accepts any prefab.
		CurrentRoadID = -1;

		if (SettingsController.Data.GraphicsLevel == GraphicsLevelE.Low) {
			DestroyAllShadowProjs();
		}
	}

	public void DestroyAllShadowProjs() {
		for (int i = 0; i < RoadParent.childCount; ++i) {
			Transform roadTF = RoadParent.GetChild(i);
			Transform shProjTF = roadTF.Find("RoadPartShadowProj");
			if (shProjTF != null) {
				UnityEngine.Object.Destroy(shProjTF.gameObject);
			}
		}
	}
	public void FreezeCamera() {
		CameraIsFreezed = true;
	}

	public void StartCrashCameraEffect(float _speed) {
		CameraCrashEffectTimer = 1f;
		CameraCrashEffectSpeedMS = _speed;
	}

	//This method is responsible for generating long road
	public void UpdateRoadParts() {
		Debug.Log("!!!! UpdateRoadParts");
		int newRoadID = -1;
		// Each pick differs from the part just placed, so the same prefab never appears twice in a
		// row.
		do {
			newRoadID = UnityEngine.Random.RandomRange(0, RoadPrefabs.Length);
		} while(newRoadID == CurrentRoadID);

		CurrentRoadID = newRoadID;

		Transform tf = RoadPrefabs[CurrentRoadID].transform;
		tf.gameObject.SetActiveRecursively(true);

		MeshFilter mf = tf.Find("ROAD 4 BAZA 1").gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
		float roadLength = mf.mesh.bounds.size.y * mf.transform.lossyScale.y;
	
		// If the Y extent is under 50, the Z extent is tried, then the X extent.
		if (roadLength < 50f) {
			roadLength = mf.mesh.bounds.size.z * mf.transform.lossyScale.z;
			if (roadLength < 50f) {
				roadLength = mf.mesh.bounds.size.x * mf.transform.lossyScale.x;
			}
		}

		Vector3 roadPos = RoadEtalon.localPosition;
		// Centring the part at the old end plus half its length makes it start where the current
		// part ends; e.g. start 0, length 100 and new length 120 give a centre of 160 and a new
		// start of 100.
		roadPos.z = CurrentRoadPartStartZ + CurrentRoadPartLength + roadLength / 2f;
		tf.localPosition = roadPos;

		// The outgoing part is kept with its end Z so LateUpdate can deactivate it after the car
		// passes.
		PreviousRoadPartTF = CurrentRoadPartTF;
		PreviousRoadPartMaxZ = CurrentRoadPartStartZ + CurrentRoadPartLength;

		CurrentRoadPartLength = roadLength;
		CurrentRoadPartStartZ = roadPos.z - roadLength / 2f;
		CurrentRoadPartTF = tf;

		Debug.Log("CurrentRoadPartLength " + CurrentRoadPartLength);
		Debug.Log("CurrentRoadPartStartZ " + CurrentRoadPartStartZ);
	}

	public void SetGlobalReflectionBoxFreezed() {
		FreezeGlobalReflectionBox = true;
	}

	#region renderering
	//Update method
	public void Update() {
		TaskC.UpdateCarPosition(CarTF.position.z);

		// The reflections box follows the car along Z only, until SetGlobalReflectionBoxFreezed
		// stops it.
		if (GlobalReflectionsBox != null && !FreezeGlobalReflectionBox) {
			Vector3 cv = GlobalReflectionsBox.transform.position;
			cv.z = CarC.GetZPos();
			GlobalReflectionsBox.transform.position = cv;
		}

		if (GC != null) {
			GC.CustomUpdate();
		}
	}
	
	//Camera movement, road parts generation check
	public void LateUpdate() {
		if (CameraIsFreezed) {
			return;
		}

		Vector3 carPos = CarTF.position;
		Vector3 CP = CameraTF.position;
		float cz = CP.z;
		// Zero crash speed means normal follow; a positive speed moves the camera forward on its
		// own, and the final window opens once after one second. A negative speed leaves the
		// camera in place.
		if (CameraCrashEffectSpeedMS == 0f) {
			CP.z = carPos.z - CAR_CAMERA_OFFSET;
		}
		else if (CameraCrashEffectSpeedMS > 0f) {
			if (CameraCrashEffectTimer > 0f) {
				CameraCrashEffectTimer -= Time.deltaTime;
				if (CameraCrashEffectTimer <= 0f) {
					CameraCrashEffectTimer = 0f;
					GC.ShowFinalWindow(true);
				}
			}
			CP.z += CameraCrashEffectSpeedMS * Time.deltaTime;
		}

		float dz = CP.z - cz;

		CameraTF.position = CP;
		
		// A part is appended when 110 units ahead of the camera reaches the current end; e.g.
		// camera at 100 and end at 200 triggers it, since 210 >= 200.
		CurrentMaxVisibleZ = CP.z + 50f;
		if (CurrentMaxVisibleZ + 60f >= CurrentRoadPartStartZ + CurrentRoadPartLength) {
			UpdateRoadParts();
		}
		
		float firstZ = RB_Parts[FarthestRBIndex].transform.position.z;
		// Once the car passes the middle of the farther segment, the nearer one jumps one length
		// beyond it; e.g. length 100 and farther at 200 moves the other to 300 once the car passes
		// 250.
		if (carPos.z > firstZ + rbPartLength * 0.5f) {
			int lastIndex = 1 - FarthestRBIndex;
			
			Vector3 lv = RB_Parts[lastIndex].position;
			lv.z = firstZ + rbPartLength;
			RB_Parts[lastIndex].position = lv;

			FarthestRBIndex = lastIndex;

			Debug.Log("!SWITCH");
		}
		
		if (GC != null) {
			GC.CustomLateUpdate();
		}
        
		// The previous part is hidden 20 units after the car leaves its end, and its reference is
		// cleared so this runs once per part.
		if (PreviousRoadPartTF != null && carPos.z > PreviousRoadPartMaxZ + 20f) {
			PreviousRoadPartTF.gameObject.SetActive(false);
			PreviousRoadPartTF = null;
			PreviousRoadPartMaxZ = 0f;
		}

		// The first tutorial task is created here once, when the race controller flags it as
		// delayed.
		if (GC.DelayFirstTutorTask) {
			TutorC.InitializeScene();
			TutorC.OpenStep(TStepE.S3_Introduce0, null);
			TaskC.CreateTaskOnTheRoad(CarC.GetZPos());
			GC.DelayFirstTutorTask = false;
		}
	}
	#endregion

	#endregion

}
