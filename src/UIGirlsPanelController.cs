/*
 * Runs the companion selection panel. Init caches the game controller and its girl list.
 * OpenAndBuildPanel shows the panel and tints every portrait by unlock level, SelectGirl re-tints
 * the portraits after one is picked, and AcceptCurrentGirlHandler writes the chosen index into the
 * saved data. Init must run before anything else, because the other methods read GC and GirlsList.
 * CurrentGirlID holds the last unlocked pick until it is accepted.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIGirlsPanelController : MonoBehaviour {

	public GameObject	PanelGO;

	public Image[]		GirlsSprites;

	public Text			NameLabel;
	public Text			BonusLabel;
	public Text			SelectButtonLabel;

	private GameController				GC;

	private List<GirlInfo>				GirlsList;

	/// <summary>
	/// This is set only when the requested girl is unlocked, so a locked pick leaves the previous
	/// choice in place.
	/// </summary>
	private int							CurrentGirlID;

	public void Init( GameController _gc ) {
		
		GC = _gc;
		GirlsList = _gc.GirlsDB.Girls;
		
	}

	public void OpenAndBuildPanel ( int _currentLVL, int _currentGirl ) {

		PanelGO.SetActiveRecursively( true );

		UpdateGirlSprites( _currentLVL, _currentGirl );

		SelectButtonLabel.text = Localiz.Dict["GirlSelectButtonLabel"];

	}

	public void UpdateGirlSprites ( int _currentLVL, int _currentGirl ) {

		// A locked request returns before any tinting, so the portraits and CurrentGirlID keep
		// their previous state.
		if ( GirlsList[_currentGirl].NeedLevel > _currentLVL )
			return;

		// The loop runs over GirlsSprites, so GirlsList needs at least as many entries as there
		// are portrait images.
		for ( int i = 0; i < GirlsSprites.Length; i++ ) {
			// The state is 0 for locked, 1 for the selected girl and -1 for unlocked but not
			// selected. For example, at level 3 with girl 1 requested and girl 2 needing level 5,
			// the states are -1, 1, 0.
			int _spriteState = 0;
			if ( GirlsList[i].NeedLevel > _currentLVL )
				_spriteState = 0;
			else if ( _currentGirl == i ) {
				CurrentGirlID = _currentGirl;
				_spriteState = 1;
			} else {
				_spriteState = -1;
			}

			SetGirlSpriteState( i, _spriteState );
		}

	}

	public void AcceptCurrentGirlHandler () {

		GarageSoundController.Instance.PlayUIClick();

		GC.Data.CurrentGirlID = CurrentGirlID;
		GC.UIControl.InitCurrentGirl( GC.GirlsDB.Girls[CurrentGirlID] );
		GC.UIControl.ReturnButtonHandler();

		GC.SaveData();

	}

	public void SetGirlSpriteState ( int _girl_id, int _sprite_state ) {

		Image _sprite_image = GirlsSprites[_girl_id];
		// The first child of each portrait is a text panel that is shown only while the girl is
		// locked.
		Transform _tmp_text_pannel = _sprite_image.rectTransform.GetChild(0);
		Color _col = Color.white;
		if ( _sprite_state == 0 )
			_col = Color.black;
		else if ( _sprite_state == -1 )
			_col = new Color( 0.8f, 0.8f, 0.8f );

		GirlInfo _girlInfo = GirlsList[_girl_id];

		_sprite_image.color = _col;

		if ( _sprite_state == 0 ) {
			_tmp_text_pannel.gameObject.SetActiveRecursively( true );
		} else {

			// The click sound plays once for every unlocked portrait each time the portraits are
			// re-tinted.
			GarageSoundController.Instance.PlayUIClick();

			if ( _sprite_state == 1 ) {
				NameLabel.text = Localiz.GetGirlName( _girlInfo.ID_Name );
				BonusLabel.text = Localiz.GetGirlBonus( _girlInfo );
			}

			_tmp_text_pannel.gameObject.SetActiveRecursively( false );
		}
	}

	public void ClosePanel () {

		PanelGO.SetActiveRecursively( false );

	}
	
	public void SelectGirl ( int _id ) {

		print(_id);
		UpdateGirlSprites( GC.CurrentUserLevel, _id );
	}

}
