/*
 * A single traffic vehicle: it rents a model from the controller, places it on a lane, and each
 * frame Move either plays a crash slide with flicker or drives forward, eases speed toward a
 * target and runs a curve-shaped lane change. ChangeLane only arms a countdown and turn lights;
 * Move starts the change when the countdown expires with the player's car more than 13 units away,
 * and ends it when x reaches the target. StartBrakeTo sets a target speed that Move approaches,
 * turning stop lights off once it is reached. Destroy hands the model back and removes the car
 * from its TrafficGroup.
 */
using UnityEngine;

public class TrafficCar  {
	
	public int LineID;
	public Transform TF;
	public float Width;
	public float Length;
	public float Speed;
	public float TargetSpeed;
	public bool AlreadyMoved;
	public bool WhileChangingLane;
	public float WhileChangingLStartX;
	public float WhileChangingLFinishX;
	public int WhileChangingLFinishLane;
	public bool WhileChangingLTurnLightsSide;
	public float ChangingLaneSpeed;
	float StartChangeLineInSeconds;
	public TrafficGroup Group;
	public TrafficPrefab Prefab;

	bool RenderActive;
	bool IsBraking;

	// Crashing variables
	bool CrashingState;
	float CrashingTimer;
	Vector3 CrashingSpeed;
	bool CrashFlickeringMode;
	float CrashFlickerTimer;

	public TrafficCar (int _line, bool _normal_direction, float _z_poz,
	                   bool _can_I_take_big_size_car, TrafficGroup _group) {
		LineID = _line;
		Prefab = TrafficController.Instance.RentModel (this, _can_I_take_big_size_car);
		TF = Prefab.TF;
		Width = Prefab.Width;
		Length = Prefab.Length;
		AlreadyMoved = false;
		RenderActive = false;
		CrashFlickeringMode = false;
		CrashFlickerTimer = 0f;
	
		Prefab.MeshRender.enabled = true;
		Prefab.ShadowRend.enabled = true;
		// The car starts hidden because RenderActive is false; Move activates it once it is within
		// the field of view.
		TF.gameObject.SetActiveRecursively (RenderActive);

		float tmp_reduce_speed_k = TrafficController.Instance.ReduceAverageTrafficSpeedK;
		// Km/h bounds become m/s by dividing by 3.6, e.g. 72 km/h gives 20; a reduce factor above
		// 1 divides the result, so 20 with factor 2 gives 10.
		Speed = Random.RandomRange (
			TrafficController.Instance.TrafficCarMinKMHSpeed / 3.6f,
			TrafficController.Instance.TrafficCarMaxKMHSpeed / 3.6f);

		if (tmp_reduce_speed_k > 1f) {
			Speed /= tmp_reduce_speed_k;
		}
		TargetSpeed = Speed;

		Group = _group;

		float tmp_road_ypos = RoadController.RoadYpos;
		float[] tmp_road_lines = RoadController.RoadLineXs;
		// Opposite-direction cars face 180 degrees, so TF.forward already points their way and
		// Move needs no sign flip.
		TF.eulerAngles = new Vector3 (0, _normal_direction ? 0f : 180f, 0);
		TF.position = new Vector3 (tmp_road_lines [_line], tmp_road_ypos, _z_poz);
	}


	public bool Crash (float _user_car_speed_ms, float _x_diff) {
		// Once Move has advanced the crash timer, further calls return false, so the crash is not
		// restarted.
		if (CrashingTimer > 0f) {
			return false;
		}
		// Disabling the collider and overtake trigger stops the wrecked car from producing further
		// hits or overtakes.
		TF.Find ("collider").gameObject.SetActive (false);
		TF.Find ("_overtake_trigger").gameObject.SetActive (false);
		CrashingState = true;
		CrashingTimer = 0f;
		Debug.Log ("Crash " + TF.eulerAngles.y);
		// Spin is given only when the car still faces its group's direction: x is -4 times the
		// lateral offset, e.g. 0.5 gives -2; z is the player's speed in m/s and becomes a forward
		// shove.
		CrashingSpeed = new Vector3 (
			TF.eulerAngles.y == (Group.NormalDirection ? 0f : 180f) ? _x_diff * -4f : 0f,
			0f, 
			_user_car_speed_ms * 1f
			);
		Prefab.EnableStopLights ();

		Debug.Log ("CrashingSpeed " + CrashingSpeed); 
		return true;
	}


	public void StartBrakeTo (float _target_speed) {
		TargetSpeed = _target_speed;
		IsBraking = true;
		Prefab.EnableStopLights ();
	}

	public void Move (bool _within_fov) {

		// Crash mode replaces normal driving: after 0.5 s mesh and shadow toggle every 0.2 s; the
		// car slides while z speed is non-negative, losing 15 per second, with x clamped to the
		// steer limit; it spins while x speed decays by 4 per second to zero.
		if (CrashingState) {
			CrashingTimer += Time.deltaTime;
			if (CrashingTimer > 0.5f && !CrashFlickeringMode) {
				CrashFlickeringMode = true;
			}
			if (CrashFlickeringMode) {
				CrashFlickerTimer += Time.deltaTime;
				if (CrashFlickerTimer > 0.2f) {
					bool visible = !Prefab.MeshRender.enabled;
					Prefab.MeshRender.enabled = visible;
					Prefab.ShadowRend.enabled = visible;
					CrashFlickerTimer = 0f;
				}
			}
			if (CrashingSpeed.z >= 0f) { // vertical
				Vector3 poz = TF.position;
				poz += CrashingSpeed.z * TF.forward * Time.deltaTime;
				poz += CrashingSpeed.x / 10f * TF.right * Time.deltaTime;
				if (poz.x < -RoadController.SteerXLimit) {
					poz.x = -RoadController.SteerXLimit;
				}
				if (poz.x > RoadController.SteerXLimit) {
					poz.x = RoadController.SteerXLimit;
				}
				TF.position = poz;
				CrashingSpeed.z -= 15 * Time.deltaTime;
			}
			if (CrashingSpeed.x != 0f) { // rot
				Vector3 eu = TF.eulerAngles;
				eu.y += CrashingSpeed.x * Time.deltaTime;
				TF.eulerAngles = eu;
				float sv = Mathf.Sign (CrashingSpeed.x);
				float av = System.Math.Abs (CrashingSpeed.x);
				av -= 4f * Time.deltaTime;
				if (av <= 0f) {
					CrashingSpeed.x = 0f;
				} else {
					CrashingSpeed.x = av * sv;
				}
			}
			return;
		}

		// Activation changes only when visibility flips; while the tutorial is active the outline
		// child is hidden after each flip.
		if (RenderActive != _within_fov) {
			RenderActive = _within_fov;
			TF.gameObject.SetActiveRecursively (RenderActive);
			if (TutorC.IsActive()) {
				SetOutlineVisibility(false);
			}
		}
		float tmp_speed = Speed;
		// Off-screen cars move at 70% speed.
		if (!_within_fov) {
			tmp_speed = Speed * 0.7f;
		}
		Vector3 pos = TF.position;
		pos += TF.forward * tmp_speed * Time.deltaTime;
		if (WhileChangingLane) {
			AnimationCurve curve = TrafficController.Instance.ChangeLineAngleCurve;
			// Progress is the share of lateral distance covered, e.g. start 0, finish 3.5 and x 2
			// give about 0.57; past 0.5 the lane ID switches to the destination.
			float progress = Mathf.Abs ((pos.x - WhileChangingLStartX) / (WhileChangingLFinishX - WhileChangingLStartX));
			if (progress > 0.5f && LineID != WhileChangingLFinishLane) {
				LineID = WhileChangingLFinishLane;
			}
			float val_curve = curve.Evaluate (progress) * ChangingLaneSpeed;
			// Yaw offset is the curve value times 3.5 degrees toward the turn side; lateral speed
			// is at least 1 unit per second so x keeps closing on the target.
			float add_top = val_curve * 3.5f * (WhileChangingLTurnLightsSide ? -1f : 1f);

			pos.x = Mathf.MoveTowards (pos.x, WhileChangingLFinishX, Mathf.Max ( val_curve, 1f ) * Time.deltaTime);
			TF.eulerAngles = new Vector3 (0f, (Group.NormalDirection ? 0f : 180f) + add_top, 0f);
			
			// MoveTowards lands exactly on the target, so exact equality ends the change and
			// restores the straight heading.
			if (pos.x == WhileChangingLFinishX) {
				Debug.Log ("finish changing lane");
				WhileChangingLane = false;
				Prefab.DisableTurnLight ();
				TF.eulerAngles = new Vector3 (0f, Group.NormalDirection ? 0f : 180f, 0f);
			}
		}
		TF.position = pos;

		if (TargetSpeed != Speed) {
			// Target speed is floored at half the minimum speed in m/s (km/h divided by 7.2), e.g.
			// 36 km/h gives 5.
			float tmp_min_speed = TrafficController.Instance.TrafficCarMinKMHSpeed / 7.2f;
			if (TargetSpeed < tmp_min_speed) {
				TargetSpeed = tmp_min_speed;
			}
			Speed = Mathf.MoveTowards (Speed, TargetSpeed, Time.deltaTime * 15);
		} else {
			// Stop lights from StartBrakeTo go off only once speed equals the target.
			if (IsBraking) {
				Prefab.DisableStopLights ();
				IsBraking = false;
			}
		}

		// When the delay expires the change starts only if the player's car is farther than 13
		// units; otherwise it retries every 0.1 s.
		if (StartChangeLineInSeconds > 0) {
			StartChangeLineInSeconds -= Time.deltaTime;
			if (StartChangeLineInSeconds <= 0) {
				StartChangeLineInSeconds = 0f;
				Vector3 upos = TrafficController.Instance.GetUserCarPos();
				float dist = Vector3.Distance(upos, TF.position);
				if (dist > 13f) {
					WhileChangingLane = true; 
				} else {
					StartChangeLineInSeconds = 0.1f;
				}
			}
		}
	}

	public void SetOutlineVisibility(bool _visible) {
		Transform child = TF.Find("TrafficCarOutline");
		if (child != null) {
			child.gameObject.SetActive(_visible);
		}
	}

	public void ChangeLane (float _finish_x, int _finish_line, float _user_speed_kmh) {
		// Base delay runs from 1.1 s at standstill down to 0.5 s at 450 km/h and above, then is
		// scaled by 1.4 to 2; e.g. 225 km/h gives 0.8 s before scaling.
		StartChangeLineInSeconds = (0.5f + (1f - Mathf.Min(1f, _user_speed_kmh/450f))*0.6f) * Random.RandomRange (1.4f, 2f);
		WhileChangingLStartX = TF.position.x;
		WhileChangingLFinishX = _finish_x;
		WhileChangingLFinishLane = _finish_line;
		ChangingLaneSpeed = Random.RandomRange (0.8f, 2.3f);
		// The turn side compares lane indices, inverted for opposite-direction groups.
		WhileChangingLTurnLightsSide = Group.NormalDirection ? LineID > _finish_line : LineID < _finish_line;
		Prefab.EnableTurnLight (WhileChangingLTurnLightsSide);
	}

	public float GetZPos () {
		// Returns 0 once Destroy has cleared TF.
		if (TF == null) {
			return 0f;
		}
		return TF.position.z;
	}

	public void Destroy () {
		// After the model goes back to the controller, removing the car may mark the group Empty.
		TrafficController.Instance.RetrieveModel (Prefab);
		TF = null;
		Prefab = null;
		Group.DestroyCar (this);
	}
}
