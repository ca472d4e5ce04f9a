/*
 * Builds the plates for choosing a grind race location. Open works out which of five locations are
 * unlocked, sets fixed unlock prices and score values, and fills each plate's title, multiplier,
 * cost and lock icon, finding each part by child name. StartRaceHandler reads the arrays that Open
 * stored, so Open must have run first. An unlocked location loads a grind race, and a locked one
 * goes to the purchase handler with its price.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoneyRaceScreen : RT_UIBaseScreen
{
	//------- fields ------
	
	//about locations	
	public Transform[] TracksPlates;	
	/// <summary>
	/// Both arrays are rebuilt on every Open and are indexed by location id in StartRaceHandler.
	/// </summary>
	private bool[] LocationsUnlockStates;
	private float[] LocationsPrices;
	
	//----------------------------------
	//           METHODS
	//----------------------------------
	protected override void Build()
	{
		ArrayNameInLocaliz = string.Empty;
		base.Build();
	}	
	
	//----------------------------------
	//           HANDLERS
	//----------------------------------
	
	public override void Open()
	{
		base.Open();
		
		int _current_car_score = Mathf.RoundToInt(GC.CarsLoader.GetCurrentCarScore());
		
		List<int> _forced_opened_locations = GC.Data.ForcedOpenedLocations;
		int _current_user_opened_location = BalanceDB.GetLastLocationByUserPlace((int)GC.Data.GlobalRacePosition);
		
		LocationsUnlockStates = new bool[5];
		for(int j = 0; j < _forced_opened_locations.Count; j++)
		{
			// A location counts as unlocked if it was force-opened or its index is at most the
			// value derived from GlobalRacePosition. With a value of 2, locations 0 to 2 are open.
			LocationsUnlockStates[j] = _forced_opened_locations[j] != 0 || _current_user_opened_location >= j;
		}
		
		LocationsPrices = new float[] {0, 0.2f, 0.4f, 0.6f, 0.8f};
		
		int[] _locs_score = new int[] {62, 120, 180, 299, 255};
		
		string[] _location_titles = Localiz.Structs["Locations"];
		// Plate j is treated as location j, so plates must be ordered like ELocation. Each child
		// lookup throws if the plate lacks the named child.
		for(int j = 0; j < TracksPlates.Length; j++)
		{	
			ELocation _loc = (ELocation)j;
			
			Transform _plate = TracksPlates[j];
			
			GameObject _lock_icon = _plate.Find("LockIcon").gameObject;			
			Text _plate_title = _plate.Find("Title").gameObject.GetComponent<Text>();
			Text _plate_cost = _plate.Find("Cost").gameObject.GetComponent<Text>();
			Text _plate_multiplyer = _plate.Find("MultiplyBackground").Find("MultiplyText").gameObject.GetComponent<Text>();
			
			GameObject _plate_recomended = _plate.Find("RecomendedBlock").Find("RecomendedScore").gameObject;
			Text _recomended_title = _plate.transform.Find("RecomendedBlock").Find("RecomendedTitle").gameObject.GetComponent<Text>();
			
			_plate_title.text =  Localiz.Structs["Locations"][j].ToUpper();
			_recomended_title.text = Localiz.Dict["RecommendedLabel"];
			
			float _price_multiplyer = BalanceDB.GetLocationMultiplier(_loc);
			// A multiplier of exactly 1 hides the whole multiplier badge.
			if(_price_multiplyer == 1) 	_plate_multiplyer.transform.parent.gameObject.SetActive(false);
			else						_plate_multiplyer.text = string.Format(Localiz.Dict["MultiplyLocationLabel"], _price_multiplyer.ToString());
			
			bool _is_need_buy = !LocationsUnlockStates[j];
			
			if(_is_need_buy) _plate_cost.text = string.Format(Localiz.Dict["UnlockLocationOrBuyLabel"], Localiz.Gold(LocationsPrices[j])).ToUpper();
			else
			{
				_plate_cost.text = string.Empty;
				_lock_icon.SetActive(false);
			}
			
			EStoryRaceDifficult _loc_diff;
			// A location whose score value is above the car's score is marked hard; otherwise it
			// is marked easy. This choice styles the score block.
			if(_locs_score[j] > _current_car_score) _loc_diff = EStoryRaceDifficult.Hard;
			else									_loc_diff = EStoryRaceDifficult.Easy;
			HelpUI.FillScoreBlock(_locs_score[j], _plate_recomended, _loc_diff);

			_recomended_title.gameObject.SetActive(false);
			_plate_recomended.SetActive(false);
		}
		
	}
	
	protected override void Localize() // при смене языка
	{
		
	}
	
	//--------------------------------------------------------
	public void StartRaceHandler(int _id)
	{
		if(LocationsUnlockStates[_id])
		{
			UIC.GC.RacesDB.LoadRace(RaceType.Grind, _id);
		}
		else
		{
			GC.EventControl.BuyLocationHandler(_id, LocationsPrices[_id]);
		}
	}
}
