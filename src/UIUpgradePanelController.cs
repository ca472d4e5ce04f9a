/*
 * Builds the six-slot upgrade grid for the current car and shows an animated window after an
 * upgrade. OpenAndBuildPanel clones a hidden template plate for each slot and fills in its title,
 * icon, level, gain and price from the car controller's arrays. The clones are kept in TempPlates
 * so that ClosePanel can destroy them. A click on a plate goes through UpgradeButtonHandler to the
 * car controller, and OpenAUWindow shows the upgrade icon, localized labels and a level bar that
 * fills over time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections;

using System.Collections.Generic;

public class UIUpgradePanelController : MonoBehaviour {

	public GameObject				RootPanelGO;

	public GameController			GC;

	public LoadCarsMMController		CurCarController;

	public RectTransform			UpgradePatternPlate;

	public Text				SwapPrice;

	/// <summary>
	/// Holds the clones made by the last build, and is null when nothing is built. ClosePanel needs
	/// a prior build, because it walks this list.
	/// </summary>
	private List<GameObject>		TempPlates;

	//Upgrade AfterWindow
	public GameObject				AUW_ParentGO;

	public Image					AUW_Image;
	public Image					AUW_LevelFill;

	public Text[]					AUW_Labels;

	public void OpenAndBuildPanel () {

		// Opening the panel again first destroys the previous clones, so the plates never stack.
		if ( TempPlates != null )
			ClosePanel();

		TempPlates = new List<GameObject>();

		// The controller is looked up in the scene on every open, which replaces any value set in
		// the inspector.
		GC = FindObjectOfType<GameController>();

		RootPanelGO.SetActiveRecursively( true );

		string[]			_tmpLabels = Localiz.Structs["UpgNames"];

		// All three arrays are indexed by slot 0 to 5 and must each hold six entries.
		int[]				_tmpLevels = CurCarController.GetCurrentCarUpgradeLevels();
		float[]				_tmpPrices = CurCarController.CalculatePricesForUpgrade();
		float[]				_tmpDeltas = CurCarController.CalculateUpgradesDiff();

		// The template is active while it is copied, so the clones start active; the template is
		// hidden again after the loop.
		UpgradePatternPlate.gameObject.SetActiveRecursively( true );

		for ( int i = 0; i < 6; i++ ) {

			// The slots form three columns and two rows. For example, slot 4 goes to column 1, row
			// 1, which is 270 right of and 250 below the template.
			int _xPos = ( i % 3 );
			int _yPos = ( i / 3 );

			int _curLevel = _tmpLevels[i];

			// Level 2 counts as the top level. Such a plate shows only its level, with no gain or
			// price, and gets no click trigger.
			bool _maxLevel = ( _curLevel == 2 );

			RectTransform _tmpRT = Instantiate( UpgradePatternPlate.gameObject ).GetComponent<RectTransform>();

			TempPlates.Add( _tmpRT.gameObject );

			_tmpRT.parent = UpgradePatternPlate.parent;

			Vector3 _locPos = UpgradePatternPlate.localPosition;

			_locPos.x += _xPos * 270f;
			_locPos.y -= _yPos * 250f;

			_tmpRT.localPosition = _locPos;
			_tmpRT.localScale = Vector3.one;

			_tmpRT.Find( "Title" ).gameObject.GetComponent<Text>().text = _tmpLabels[i].ToUpper();

			// Icons load from Resources by a 1-based name, so slot 0 uses UpgradeIcons/1.
			Sprite _tmpSprite = (Sprite)Resources.Load( "UpgradeIcons/" + ( i + 1 ), typeof( Sprite ) );

			_tmpRT.gameObject.GetComponent<Image>().sprite = _tmpSprite;

			// The format receives "2" at the top level, or a step such as "1->2" when the level is
			// 1.
			_tmpRT.Find( "Level" ).gameObject.GetComponent<Text>().text = string.Format( Localiz.Dict["UpgLevelLabel"].ToUpper(), ( _maxLevel ? _curLevel.ToString() : _curLevel + "->" + ( _curLevel + 1 ) ) );

			_tmpRT.Find( "Diff" ).gameObject.GetComponent<Text>().text = _maxLevel ? string.Empty : string.Format( Localiz.Structs["UpgDiffLabels"][0], _tmpDeltas[i] );

			_tmpRT.Find( "Price" ).gameObject.GetComponent<Text>().text = _maxLevel ? string.Empty : Localiz.Money( _tmpPrices[i], false );


			if ( !_maxLevel ) {

				// The index is copied so that each closure captures its own slot rather than the
				// shared loop variable.
				int _ti = i;

				EventTrigger.Entry _tmpEntry = new EventTrigger.Entry();
				_tmpEntry.eventID = EventTriggerType.PointerUp;

				_tmpEntry.callback.AddListener( ( eventData ) => UpgradeButtonHandler( _ti ) );
				// The template must carry an EventTrigger component so that every clone has one to
				// add the entry to.
				_tmpRT.gameObject.GetComponent<EventTrigger>().triggers.Add( _tmpEntry );

			} else {
				
				// Top-level plates get their Button disabled and a dark grey tint.
				_tmpRT.gameObject.GetComponent<Button>().enabled = false;
				_tmpRT.gameObject.GetComponent<Image>().color = new Color ( 0.2f, 0.2f, 0.2f ,1f );

			}
		}

		UpgradePatternPlate.gameObject.SetActiveRecursively( false );
	
	}

	/// <summary>
	/// The start and end points are fill amounts from 0 to 1. The second label is a format string
	/// that receives the car level. The third label is cleared unless the end point reaches 0.98.
	/// </summary>
	public void OpenAUWindow ( int _id, int _car_level, float _st_point, float _end_point ) {

		Sprite _tmp_sprite = (Sprite)Resources.Load( "UpgradeIcons/" + (_id + 1), typeof( Sprite ) );

		// The localized AfterUpgradeWindowLabels array needs at least as many entries as
		// AUW_Labels, and at least three.
		string[] _labels = new string[AUW_Labels.Length];

		for ( int i = 0; i < _labels.Length; i++ ) {

			_labels[i] = Localiz.Structs["AfterUpgradeWindowLabels"][i];

		}

		_labels[1] = string.Format( _labels[1], _car_level );

		if ( _end_point < 0.98f)
			_labels[2] = "";

		AUW_ParentGO.SetActiveRecursively( true );

		AUW_Image.sprite = _tmp_sprite;

		for ( int i = 0; i < AUW_Labels.Length; i++ ) {
			AUW_Labels[i].text = _labels[i].ToUpper();

			print(_labels[i].ToUpper());

		}

		StartCoroutine( FillLevelLineInAUW( _st_point, _end_point )	);
	}

	public void CloseAUWindow () {

		AUW_ParentGO.SetActiveRecursively( false );

	}

	/// <summary>
	/// Sets the bar to the start point, waits half a second, then raises it by 0.1 per second of
	/// frame time until it reaches the end point. For example, filling from 0.3 to 0.8 takes about
	/// five seconds, and the last step can pass the end point slightly.
	/// </summary>
	IEnumerator FillLevelLineInAUW ( float _st_point, float _end_point ) {

		AUW_LevelFill.fillAmount = _st_point;

		yield return new WaitForSeconds( 0.5f );

		float _tmp_point = _st_point;

		while ( _tmp_point < _end_point ) {

			float _t = Time.deltaTime;

			_tmp_point += _t * 0.1f;

			AUW_LevelFill.fillAmount = _tmp_point;

			// Waiting for the length of the last frame gives roughly one step per frame.
			yield return new WaitForSeconds( _t );

		}

		yield return null;

	}

	public void UpgradeButtonHandler ( int _id ) {

		GarageSoundController.Instance.PlayUIClick();

		print("click " + _id);
		CurCarController.UpgradeCarHandler( _id );
	}

	public void SwapButtonHandler () {

		GarageSoundController.Instance.PlayUIClick();

		print("swap");
	}

	/// <summary>
	/// Deactivates the root, destroys the cloned plates, and hides the after-upgrade window.
	/// </summary>
	public void ClosePanel () {

		RootPanelGO.SetActiveRecursively( false );

		for ( int i = 0; i < TempPlates.Count; i++ )
			Destroy( TempPlates[i] );

		TempPlates = null;

		CloseAUWindow();
	}

}
