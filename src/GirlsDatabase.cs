/*
 * Lists companions, each pairing a name and an unlocking level with a bonus type and amount; Girls
 * stays null until Init fills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GirlInfo {

	public string ID_Name;
	public int NeedLevel;
	public float BonusValue;
	public GirlBonusType BonusType;

	public GirlInfo(string _id, int _level, GirlBonusType _bonus_type, float _bonus_value) {
		ID_Name = _id;
		NeedLevel = _level;
		BonusType = _bonus_type;
		BonusValue = _bonus_value;
	}
}

public class GirlsDatabase : MonoBehaviour {
	[HideInInspector]
	public List<GirlInfo> Girls;

	public void Init() {
		// Entries are not in level order: index 0 needs level 6, while index 2 needs only level 1.
		Girls = new List<GirlInfo> {
			new GirlInfo("liya", 6, GirlBonusType.Beauty, 0),
			new GirlInfo("carolina", 2, GirlBonusType.NitroPercent, 5),
			new GirlInfo("ksyuha", 1, GirlBonusType.PrizeCostPercent, 10),
			new GirlInfo("ruslana", 3, GirlBonusType.PrizeRPParcent, 10),
			new GirlInfo("sabina", 5, GirlBonusType.MakeRivalsWeakPercent, 2), 
			new GirlInfo("taya", 4, GirlBonusType.PowerPercent, 3) 
		};
	}
}
