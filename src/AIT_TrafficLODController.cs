/*
 * Drives one traffic car's four detail levels, its front, rear and turn light flares, its body
 * colour and a looping police siren. Init must run first: it looks up the LOD0–LOD3 children and
 * the light objects of LOD0–LOD2, hides the turn lights and every level, and sets up audio.
 * SwitchLODLevel then shows one level at a time and re-applies the stored front/rear light choice.
 * The flicker methods only arm state; Update advances it in 0.25 s steps and toggles the lights on
 * all three lit levels together.
 */
using UnityEngine;

public class AIT_TrafficLODController : MonoBehaviour {
    public Transform MainBody;

    bool Initialized = false;

    /// <summary>
    /// Index of the visible level, or -1 when none is shown; HideLOD and ShowLOD ignore -1.
    /// </summary>
    int CurrentLOD;
    Transform[] LODsContainers;

    /// <summary>
    /// Each array has three slots because LOD3 has no light objects, so the light loops stop at
    /// index 2.
    /// </summary>
    Transform[] FrontLODLights, RearLODLights, LeftTurnsLights, RightTurnsLights;

    AudioSource AudioController;

    bool TurnsFlickerState, TurnsFlickerLongMode, TurnsFlickerLeft;
    int TurnsFlickerCount;
    float TurnsFlickerTimer;

    bool FLFlickerState;
    int FLFlickerCount;
    float FLFlickerTimer;

    int HideLightsState;      // 0 - Off, 1 - Back, 2 - Front

    bool Police;

    public void Init(bool _police, Color _body_color) {
        LODsContainers = new Transform[4];

        FrontLODLights = new Transform[3];
        RearLODLights = new Transform[3];

        LeftTurnsLights = new Transform[3];
        RightTurnsLights = new Transform[3];

        RecursiveSetLightProbes(transform);

        Police = _police;
        for (int i = 0; i < 4; i++) {
            LODsContainers[i] = transform.Find("LOD" + i);

            Transform container = LODsContainers[i];
            if (i == 0) {
                // Level 0 keeps its lights under a Body child, while levels 1 and 2 hold them
                // directly.
                MainBody = container.Find("Body");

                FrontLODLights[0] = MainBody.Find("front_lights_flare");
                RearLODLights[0] = MainBody.Find("rear_lights_flare");

                LeftTurnsLights[0] = MainBody.Find("lturns_lights_flare");
                RightTurnsLights[0] = MainBody.Find("rturns_lights_flare");
            }
            else if (i < 3) {
                FrontLODLights[i] = container.Find("front_lights_flare");
                RearLODLights[i] = container.Find("rear_lights_flare");

                LeftTurnsLights[i] = container.Find("lturns_lights_flare");
                RightTurnsLights[i] = container.Find("rturns_lights_flare");
            }
        }

        // Turn flares start hidden, and both flicker lengths also end with them hidden.
        for (int i = 0; i < 3; i++) {
            LeftTurnsLights[i].gameObject.active = false;
            RightTurnsLights[i].gameObject.active = false;
        }

        AudioController = gameObject.AddComponent<AudioSource>();
        // A doppler level of zero keeps the siren pitch from shifting with relative speed.
        AudioController.dopplerLevel = 0.0f;

        // Only police cars keep an enabled audio source; on all other cars it is disabled right
        // away.
        if (Police)
            PlayPoliceSound();
        else
            AudioController.enabled = false;

        // -1 marks that no level is shown, so the first SwitchLODLevel has nothing to hide.
        CurrentLOD = -1;
        // Police cars and objects whose name contains BogdanBusTraffic keep their material colour.
        if (!Police && !gameObject.name.Contains("BogdanBusTraffic"))
            SetBodyColor(_body_color);
        // Every level starts hidden until SwitchLODLevel picks one.
        HideAllLODs();

        Initialized = true;
    }

    public void PlayPoliceSound() {
        AudioController.loop = true;
        AudioController.spatialBlend = 1f;
        // The siren plays at full volume within 30 units and is attenuated out to 200.
        AudioController.minDistance = 30;
        AudioController.maxDistance = 200;
        AudioController.Play();
    }

    public void PlayBeepSound(bool _long) {
    }

    void Update() {
        if (FLFlickerState) {
            FLFlickerTimer += Time.deltaTime;
            // Each tick after more than 0.25 s advances the count, and lights show on even counts,
            // so the first tick hides them. The front run stops at count 8, which is even, so the
            // lights end up on after about 2 s.
            if (FLFlickerTimer > 0.25f) {
                FLFlickerCount++;

                VisibleFrontLights(FLFlickerCount % 2 == 0);

                FLFlickerTimer = 0;
                if (FLFlickerCount == 8)
                    FLFlickerState = false;
            }
        }

        if (TurnsFlickerState) {
            TurnsFlickerTimer += Time.deltaTime;
            if (TurnsFlickerTimer > 0.25f) {
                TurnsFlickerCount++;

                VisibleTurnLights(TurnsFlickerCount % 2 == 0);

                TurnsFlickerTimer = 0;
                // The turn run ends at 25 ticks (about 6.25 s) in long mode or 9 ticks (about 2.25
                // s) otherwise; both counts are odd, so the lamps finish hidden.
                if (TurnsFlickerCount == (TurnsFlickerLongMode ? 25 : 9))
                    TurnsFlickerState = false;
            
            }
        }
    }

    public void RecursiveSetLightProbes(Transform _tf) {
        string name = _tf.name;

        // Only renderers named body or box_wheels, or whose name contains Tire, switch to blended
        // light probes; the walk covers every descendant.
        if (_tf.GetComponent<Renderer>() != null)
            if (name == "body" || name == "box_wheels" || name.Contains("Tire"))
                _tf.GetComponent<MeshRenderer>().lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;

        if (_tf.childCount > 0) {
            for (int i = 0; i < _tf.childCount; i++)
                RecursiveSetLightProbes(_tf.GetChild(i));
        }
    }

    // --- Method ---

    public void EnableTurnsLightsFlicker(bool _left, bool _long) {
        // Calling again restarts the sequence from count 0 with the new side and length.
        TurnsFlickerLeft = _left;
        TurnsFlickerLongMode = _long;
        TurnsFlickerState = true;
        TurnsFlickerCount = 0;
        TurnsFlickerTimer = 0;
    }

    public void EnableFrontLightsFlicker() {
        FLFlickerState = true;
        FLFlickerCount = 0;
        FLFlickerTimer = 0;
    }

    void VisibleTurnLights(bool _state) {
        for (int i = 0; i < 3; i++) {
            // Only the side chosen by the last EnableTurnsLightsFlicker call is toggled.
            Transform turnLight = TurnsFlickerLeft ? LeftTurnsLights[i] : RightTurnsLights[i];
            turnLight.gameObject.active = _state;
        }
    }

    void VisibleFrontLights(bool _state) {
        for (int i = 0; i < 3; i++)
            FrontLODLights[i].gameObject.active = _state;
    }

    void VisibleRearLights(bool _state) {
        for (int i = 0; i < 3; i++)
            RearLODLights[i].gameObject.active = _state;
    }

    public void SetHideLightsVariable(bool _front) {
        // true stores 1, which shows the rear flares and hides the front ones; false stores 2,
        // which does the reverse.
        HideLightsState = _front ? 1 : 2;
        HideOppositeLights();
    }

    /// <summary>
    /// State 0, the default before SetHideLightsVariable is called, leaves all flares as they are.
    /// </summary>
    void HideOppositeLights() {
        if (HideLightsState == 1) {
            VisibleRearLights(true);
            VisibleFrontLights(false);
        }
        else if (HideLightsState == 2) {
            VisibleFrontLights(true);
            VisibleRearLights(false);
        }
    }

    void SetBodyColor(Color _body_color) {
        for (int i = 0; i < 4; i++) {
            // Level 0's body mesh sits under its Body child, and the other levels hold it
            // directly. Reading Renderer.material gives each car its own material instance, so
            // colours do not leak between cars.
            Renderer rend = (i == 0 ? MainBody : LODsContainers[i]).Find("body").GetComponent<Renderer>();
            rend.material.color = _body_color;
        }
    }

    // --- LOD Setter Value ---

    void HideLOD(int _lod) {
        // Out-of-range indices, such as -1 or 4 and above, are ignored.
        if (_lod != -1 && _lod < 4)
            LODsContainers[_lod].gameObject.SetActive(false);
    }

    void HideAllLODs() {
        for (int i = 0; i < 4; i++) {
            HideLOD(i);
        }
    }

    void ShowLOD(int _new_lod) {
        if (_new_lod != -1 && _new_lod < 4)
            LODsContainers[_new_lod].gameObject.SetActive(true);
    }

    public void SwitchLODLevel(int _to_n) {
        // Hides the old level before showing the new one, so passing the current index leaves it
        // visible.
        HideLOD(CurrentLOD);
        CurrentLOD = _to_n;
        ShowLOD(_to_n);

        // Re-applies the stored light choice. For example, a finished front flicker leaves the
        // front flares on, and in state 1 this hides them again.
        HideOppositeLights();
    }
}
