/*
 * Wraps one pooled vehicle model with its size, renderers and emission textures, drawing stop
 * lights and blinking turn signals by swapping the emission map on one material. Update must run
 * each frame for the blink to advance, and only does so while IsUsing is true.
 */
using UnityEngine;

public class TrafficPrefab
{
    public string Name;
    public bool BigSize;

    public Transform TF;
    public float Width;
    public float Length;

    public bool IsUsing;
    public bool IsTruckWithTrailer; // грузовик с прицепом

    public MeshRenderer MeshRender;
    public MeshRenderer ShadowRend;

    /// <summary>
    /// Index 0 is the stop light texture, and 1 and 2 are the left and right signals.
    /// </summary>
    public Texture[] EmissionsTexs; // и текстура свечения
    public bool IsTurnLightsExist;

    public bool IsBusOrFireTruck;

    private bool TurnLightIsActive; // нужно для работы с поворотниками
    private bool TurnLightLeft; // левый или правый поворотник
    private bool TurnLightPeriodOn; // период когда включены поворотники
    private float TurnLightTimer; // - таймер для поворотников

    /// <summary>
    /// Expects a child named shadow with a MeshRenderer and a non-null texture array; the model is
    /// deactivated on creation.
    /// </summary>
    public TrafficPrefab(string _name, Transform _tf, float _width, float _length, bool _big_size, Texture[] _emissions_texs)
    {
        Name = _name;
        TF = _tf;
        Width = _width;
        Length = _length;
        BigSize = _big_size;
        // A single stop texture means no turn signals.
        IsTurnLightsExist = _emissions_texs.Length > 1;
        MeshRender = TF.gameObject.GetComponent<MeshRenderer>();
        ShadowRend = TF.Find("shadow").GetComponent<MeshRenderer>();
        EmissionsTexs = _emissions_texs;
        // Matches case-sensitive substrings of the name, so "FireTruck" and "CityBus" both
        // qualify.
        IsBusOrFireTruck = _name.Contains("Bus") || _name.Contains("bus") || _name.Contains("Fire");
        IsTruckWithTrailer = _name.Contains("trailer");
        TF.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears turn-signal state if blinking, so a stopped signal does not relight on the next
    /// Update.
    /// </summary>
    public void Disable()
    {
        if (TurnLightIsActive)
        {
            DisableTurnLight();
        }
        else
        {
            DisableEmissionTex();
        }
    }

    public void EnableStopLights()
    {
        EnableEmissionTex(0); // 0 - стоп
    }

    public void DisableStopLights()
    {
        DisableEmissionTex();
    }

    public void EnableTurnLight(bool _left)
    {
        TurnLightIsActive = true;
        TurnLightLeft = _left;
        TurnLightTimer = 0.0f;
        TurnLightPeriodOn = false;
    }

    public void DisableTurnLight()
    {
        TurnLightIsActive = false;
        DisableEmissionTex();
    }

    private void EnableEmissionTex(int _id)
    {
        SetEmissionTex(EmissionsTexs[_id]);
    }

    private void DisableEmissionTex()
    {
        SetEmissionTex(null);
    }

    private void SetEmissionTex(Texture _tex)
    {
        // Trailer trucks keep their lights on the second material.
        int mat_index = 0;
        if (IsTruckWithTrailer)
        {
            mat_index = 1;
        }
        Material tmp_mat = MeshRender.materials[mat_index];
        tmp_mat.EnableKeyword("_EMISSION");
        tmp_mat.SetTexture("_EmissionMap", _tex);
        // A null texture turns the glow off by blacking out the emission colour.
        tmp_mat.SetColor("_EmissionColor", (_tex == null) ? Color.black : Color.white);
        MeshRender.materials[mat_index] = tmp_mat;
    }

    public void Update()
    {
        if (IsUsing && TurnLightIsActive)
        {
            TurnLightTimer -= Time.deltaTime;
            // Blinks in 0.2 s halves; the first Update after EnableTurnLight lights at once, since
            // the timer starts at 0.
            if (TurnLightTimer < 0.0f)
            {
                TurnLightPeriodOn = !TurnLightPeriodOn;
                TurnLightTimer = 0.2f;
                if (TurnLightPeriodOn)
                {
                    SetEmissionTex(
                        (TurnLightLeft) ? EmissionsTexs[1] : EmissionsTexs[2]);
                }
                else
                {
                    DisableEmissionTex();
                }
            }
        }
    }
}
