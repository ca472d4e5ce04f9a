/*
 * A batch of traffic cars spread over a 300-unit stretch of several lanes moving in one direction.
 * The constructor scales the requested count by the largest of three random factors in 0 to 1.2,
 * splits it across lanes with random normalized weights, and places each lane's cars in equal
 * slots with random offsets. Cars call DestroyCar when removed, and the group sets Empty once none
 * remain; the z queries report the group's extent.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficGroup {

	public bool Empty; // if is true - delete group object
	public bool NormalDirection;

	private int[] Lines;
	private int LinesCount;
	private int CarsByLength;
	private float Length;

	/// <summary>
	/// Lower bound for GetFarthestZPosition, 100 units past the start, so the group reports at
	/// least that far even with few or no cars.
	/// </summary>
	private float MinFatherestZ;

	private List <TrafficCar> Cars;

	public TrafficGroup (int[] _lines_id, bool _normal_direction, int _cars_by_length, float _start_z) {
		
		Length = 300f;
		LinesCount = _lines_id.Length;
		Lines = _lines_id;
		CarsByLength = _cars_by_length;
		NormalDirection = _normal_direction;
		MinFatherestZ = _start_z + 100f;
		Cars = new List<TrafficCar> (); 

		float tmp_full_count = (float)CarsByLength;
		float average_divider = 0f;
		// Keeping the largest of three draws biases the factor upward.
		for (int n = 0; n < 3; n++) {
			float random_divider = Random.RandomRange (0f, 1.2f);
			if (random_divider > average_divider) {
				average_divider = random_divider;
			}
		}
		int all_count = 0;
		int[] lines_counts = new int[LinesCount];
		Debug.Log ("!!!!!!!!new tg " + tmp_full_count + " " + average_divider);
		tmp_full_count *= average_divider;
		int big_size_exist_count = 0;

		float[] coefs = new float[LinesCount];
		float summ = 0f;
		for (int n = 0; n < LinesCount; n ++) {
			float tmp_coef = Random.RandomRange(0f, 1f);
			coefs[n] = tmp_coef;
			summ += tmp_coef;
		}
		float summ_per_one = 1f / summ;
		string show_cof = string.Empty;
		// Weights are normalized so they sum to 1.
		for (int n = 0; n < LinesCount; n ++) {
			coefs[n] *= summ_per_one; 
			show_cof += coefs[n].ToString() + " ";
		}

		all_count = 0;
		for (int n = 0; n < LinesCount; n ++) {
			// Rounding each lane up lets the total exceed the scaled count, e.g. 5 cars over
			// weights 0.3 and 0.7 give 2 and 4.
			int local_count = Mathf.CeilToInt( tmp_full_count * coefs[n] );
			lines_counts[n] = local_count;
			all_count += local_count;
		}


		int big_size_counter = 0;
		for (int n = 0; n < LinesCount; n ++) {
			// The controller's delay lane gets no cars here.
			if (Lines[n] == TrafficController.Instance.DelayLineTrafficCreation) {
				continue;
			}
			int curr_line_count = lines_counts[n];
			float empty_space = 10f;
			// Each car gets a slot of car_dist plus a 10-unit gap; e.g. 5 cars give slots of 50,
			// and each car sits at a random point in its slot.
			float car_dist = (Length - empty_space * curr_line_count) / curr_line_count;
			float car_pos_z = _start_z;
			for (int g = 0; g < curr_line_count; g ++) {
				float process_dist = Random.RandomRange(0f, car_dist);
				// Big models are allowed only while fewer than two have been placed in this group.
				TrafficCar car = new TrafficCar (Lines[n], NormalDirection, car_pos_z + process_dist, 
					big_size_counter < 2, // big size car counter
					this
				);
				if ( car.Prefab.BigSize) {
					big_size_counter ++;
				}
				car_pos_z += empty_space + car_dist;
				Cars.Add (car);
			}
		}
	}

	public float GetClosestZPosition () {
		// -1 marks no value yet and is returned when there are no cars.
		float res = -1f;
		for (int i = 0; i < Cars.Count; i ++) {
			float car_z = Cars[i].GetZPos();
			if (res == -1f || car_z < res ) {
				res = car_z;
			}
		}
		return res;
	}

	public float GetFarthestZPosition () {
		float res = -1f;
		for (int i = 0; i < Cars.Count; i ++) {
			float car_z = Cars[i].GetZPos();
			if (res == -1f || car_z > res ) {
				res = car_z;
			}
		}
		return Mathf.Max(res, MinFatherestZ); ;
	}

	public void DestroyCar (TrafficCar _car) {
		Cars.Remove (_car);
		if (Cars.Count == 0) {
			Empty = true;
		}
	}
}
