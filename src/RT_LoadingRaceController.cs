/*
 * Prepares the race scene on start. It returns to scene 0 when that is the next scene; otherwise
 * it applies the graphics level and starts RT_RaceController. RaceSceneBlock is created from
 * Resources at the origin unless one already exists, and NormalScene ends true only when it is
 * created here.
 */
using UnityEngine;

public class RT_LoadingRaceController : MonoBehaviour {

	//cache
	public static bool NormalScene;

	void Start ()
	{

        if (MiddleSceneData.NextScene == 0)
        {
            Application.LoadLevel(0);
            return;
        }

        ScreenResController.SetLevel(SettingsController.Data.GraphicsLevel);
			
		NormalScene = false;

		if (GameObject.Find("RaceSceneBlock") == null)
        {
			GameObject _race_c = GameObject.Instantiate((GameObject)Resources.Load("RaceSceneBlock", typeof(GameObject)));

			_race_c.transform.position = Vector3.zero;
			_race_c.transform.localScale = Vector3.one;

            NormalScene = true;


        }
		else
        {
            // When the block is already in the scene, race data with three zeroed parameters and
            // no car info is created, and localization is initialised with null.
            MiddleSceneData.BeforeRaceData = new BeforeRaceInfo()
            {
                CurrentParams = new float[3],
                CarDBInfo = null
            };

            Localiz.Init(null);
        }

        RT_RaceController _race_controller = GameObject.FindObjectOfType<RT_RaceController>();

		_race_controller.Init();
	}
}
