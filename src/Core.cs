/*
 * Declares shared parameterless delegates and the game's enums for car classes, characters, daily
 * and road tasks, locations, notifications, cameras, controls, shop sections, sounds, difficulty,
 * damage and car tilt modes. Most members carry XmlEnum attributes, so XmlSerializer reads and
 * writes them by the attribute's name rather than by number or member name. Renaming a member is
 * harmless while its attribute stays, but changing an attribute name breaks data already written
 * with it.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

#region EventsVoids
	/// <summary>
	/// Parameterless callbacks. AfterConfirmationHandler has the same signature but is a distinct
	/// type, so the two are not assignable to each other.
	/// </summary>
	public delegate void DelegateVoidNoParams();
	public delegate void AfterConfirmationHandler();
#endregion
#region Enums

/// <summary>
/// Values are set explicitly and there are no XmlEnum attributes, so XmlSerializer writes member
/// names. The other enums number members by declaration order, so inserting one shifts the values
/// of all later members.
/// </summary>
public enum CarClassEnum {
	HotHatch = 0,
	Sportcars = 1,
	Musclecars = 2,
	Supercars = 3,
}

	public enum CharactersE {
		[XmlEnum(Name="Bro")]					Bro, 
		[XmlEnum(Name="BroReal")]				BroReal, 
		[XmlEnum(Name="Vasya")]					Vasya, 
		[XmlEnum(Name="BadGuy")]				BadGuy, 
		[XmlEnum(Name="Blind")]					Blind, 
		[XmlEnum(Name="BlindReal")]				BlindReal, 
		[XmlEnum(Name="Lia")]					Lia, 
		[XmlEnum(Name="Danil")]					Danil, 
		[XmlEnum(Name="Max")]					Max, 
		[XmlEnum(Name="Anime")]					Anime, 
		[XmlEnum(Name="Kris")]					Kris,
		[XmlEnum(Name = "KrisReal")]			KrisReal,
		[XmlEnum(Name = "Mute")]				Mute,
	}

	public enum DayTaskTypeE {
		[XmlEnum(Name="FinishXRaces")]					FinishXRaces, 
		[XmlEnum(Name="FinishXRacesByYCar")]			FinishXRacesByYCar, 
		[XmlEnum(Name="DoXRoadTasks")]					DoXRoadTasks, 
		[XmlEnum(Name="RepairCar")]						RepairCar, 
		[XmlEnum(Name="OvertakeXEnemies")]				OvertakeXEnemies,
		[XmlEnum(Name="BeatGrindRaceRecord")]			BeatGrindRaceRecord,
	}

/// <summary>
/// Enum location.
/// </summary>
public enum ELocation
{
    /// <summary>
    /// These attribute names carry a Location_ prefix, so the serialized text differs from the
    /// member names. For example, Beach is written as Location_Beach.
    /// </summary>
    [XmlEnum(Name = "Location_Beach")]		Beach,
    [XmlEnum(Name = "Location_Desert")]		Desert,
    [XmlEnum(Name = "Location_Suburb")]		Suburb,
    [XmlEnum(Name = "Location_Mountain")]	Mountain,
	[XmlEnum(Name = "Location_City")]		City,
}

	public enum ENotificationType {
		[XmlEnum(Name="CarHasBeenRepairedMech0")]		CarHasBeenRepairedMech0,
		[XmlEnum(Name="CarHasBeenRepairedMech1")]		CarHasBeenRepairedMech1,
		[XmlEnum(Name="CarHasBeenRepairedMech2")]		CarHasBeenRepairedMech2,
		[XmlEnum(Name="NewTasksIsAvailable")]			NewTasksIsAvailable,
		[XmlEnum(Name="X3BonusIsAvailable")]			X3BonusIsAvailable,
		/// <summary>
		/// The hour counts live only in the names, and the enum values are just positions. For
		/// example, Notification18Hours is 5.
		/// </summary>
		[XmlEnum(Name="Notification18Hours")]			Notification18Hours,
		[XmlEnum(Name="Notification24Hours")]			Notification24Hours,
		[XmlEnum(Name="Notification48Hours")]			Notification48Hours,
		[XmlEnum(Name="Notification72Hours")]			Notification72Hours,
		[XmlEnum(Name="Notification96Hours")]			Notification96Hours,
		[XmlEnum(Name="Notification120Hours")]			Notification120Hours,
		[XmlEnum(Name="Notification144Hours")]			Notification144Hours,
		[XmlEnum(Name="NewUniqueOffersIsAvailable")]	NewUniqueOffersIsAvailable,
		[XmlEnum(Name="UniqueOffersWillEndSoon")]		UniqueOffersWillEndSoon,
	}

	public enum ECameraType {
		[XmlEnum(Name="MainMenuCamera")]				MainMenuCamera,
		[XmlEnum(Name="GarageCamera")]					GarageCamera,
		[XmlEnum(Name="FreeCamera")]					FreeCamera,
		[XmlEnum(Name = "EnterVisTunCamera")]			EnterVisTunCamera,
		[XmlEnum(Name = "VisTunCamera")]				VisTunCamera,
	}

	public enum ERoadTaskType {
		/// <summary>
		/// None is declared first, so it is the default value 0 for an unset field of this type.
		/// </summary>
		[XmlEnum(Name = "None")]						None,
		[XmlEnum(Name = "AchieveAverageSpeed")]			AchieveAverageSpeed,
		[XmlEnum(Name = "StickOppositeLanes")]			StickOppositeLanes,
		[XmlEnum(Name = "StickCentralLanes")]			StickCentralLanes,
		[XmlEnum(Name = "OvertakeSomeCars")]			OvertakeSomeCars,
		[XmlEnum(Name = "FollowCheckpoints")]			FollowCheckpoints,
		[XmlEnum(Name = "DontBrake")]					DontBrake,
		[XmlEnum(Name = "TimeAttack")]					TimeAttack,
	}

	public enum ControlModeE {
		[XmlEnum(Name = "Default")]						Default,
		[XmlEnum(Name = "Analog")]						Analog,
		[XmlEnum(Name = "Tilt")]						Tilt,
	}

	public enum ETaskMode {
		[XmlEnum(Name = "Wandering")]					Wandering,
		[XmlEnum(Name = "Waiting")]						Waiting,
		[XmlEnum(Name = "DoingTask")]					DoingTask,
	}

	public enum EShopSection {
		[XmlEnum(Name = "Gold")]						Gold,
		[XmlEnum(Name = "Money")]						Money,
		[XmlEnum(Name = "Packs")]						Packs,
		[XmlEnum(Name = "UniqueOffers")]				UniqueOffers,
	}

	public enum CarSoundType {
		[XmlEnum(Name="Simple")]						Simple,
		[XmlEnum(Name="Muscle")]						Muscle,
		[XmlEnum(Name="V6Tuner")]						V6Tuner,
		[XmlEnum(Name="Exotic")]						Exotic,
	}

	/// <summary>
	/// Difficulty values run from Easy at 0 to Impossible at 3.
	/// </summary>
	public enum EStoryRaceDifficult {
		[XmlEnum(Name="Easy")]							Easy,
		[XmlEnum(Name="Normal")]						Normal,
		[XmlEnum(Name="Hard")]							Hard,
		[XmlEnum(Name="Impossible")]					Impossible,
	}

	public enum ButtonTypeE {
		[XmlEnum(Name="Simple")]						Simple,
		[XmlEnum(Name="Menu")]							Menu,
		[XmlEnum(Name="OnlySound")]						OnlySound,
	}

	public enum DamageTypeE {
		/// <summary>
		/// Levels rise from None at 0 to Total at 4, so comparisons such as greater than Low follow
		/// declaration order.
		/// </summary>
		[XmlEnum(Name="None")]						None,
		[XmlEnum(Name="Low")]						Low,
		[XmlEnum(Name="Medium")]					Medium,
		[XmlEnum(Name="Hard")]						Hard,
		[XmlEnum(Name="Total")]						Total,
	}

	public enum Corner {
		/// <summary>
		/// Uses the positional XmlEnum constructor, which sets the same Name as the named form used
		/// above.
		/// </summary>
		[XmlEnum("TopLeft")] TopLeft,
		[XmlEnum("TopRight")] TopRight,
		[XmlEnum("BottomLeft")] BottomLeft,
		[XmlEnum("BottomRight")] BottomRight,
	}

	public enum CarXAngleMode {
		[XmlEnum("Acceleration")] Acceleration,
		[XmlEnum("Plain")] Plain,
		[XmlEnum("Brake")] Brake,
		[XmlEnum("Shift")] Shift,
	}

	public enum CarZAngleMode {
		[XmlEnum("Veer")] Veer,
		[XmlEnum("Plain")] Plain,
	}
#endregion
