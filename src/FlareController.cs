/*
 * Drives the visibility and brightness of a car's lens flares from where the camera views the car.
 * MainInit caches the car and camera transforms and calls Init, which builds one CarFlare per
 * child of the car's LensLights node, takes angle limits from an optional LensBounds and caps each
 * flare's brightness. Update runs each frame only after Init has set Initialized: it hides flares
 * seen beyond their fade angle and dims the rest by viewing angle and camera pitch.
 * ReplaceFlareToTexture turns that per-frame work off and hides the flares.
 */
using System;
using UnityEngine;

/// <summary>
/// Per-flare state: Left and Front come from the child object's name, StartRotY is the car-relative
/// yaw the flare faces, and Brightness is the flare's maximum brightness.
/// </summary>
public class CarFlare
{
  public bool Left;
  public bool Front;
  public float StartRotY;
  public Transform TF;
  public Transform OppositeFlare;
  public LensFlare LensControl;
  public float Brightness;
}

public class FlareController : MonoBehaviour
{
  int FlaresCount;
  Transform CarTF, CameraTF;
  CarFlare[] Flares;
  /// <summary>
  /// Angles in degrees, replaced by LensBounds values when present: fa is the fade angle, efa the
  /// fade angle for flares on the side away from the camera, and xa the camera pitch where dimming
  /// starts; fr is for front flares, bk for back flares.
  /// </summary>
  float StartCarY, StartCamY,
        _def_fr_fa = 80.0f, _def_fr_efa = 30.0f, _def_fr_xa = 30.0f,
        _def_bk_fa = 80.0f, _def_bk_efa = 45.0f, _def_bk_xa = 30.0f;
  bool RaceMode, RivalCar, Enabled3D, Initialized;

  public void MainInit()
  {
    CarTF = transform;

    RivalCar = CarTF.name.Contains("Rival");
    // Needs an object named "Main Camera" in the scene; otherwise Find returns null and reading
    // transform throws.
    CameraTF = GameObject.Find("Main Camera").transform;
    StartCarY = 0;
    StartCamY = CameraTF.eulerAngles.y;
    Debug.Log("!!! StartCarY" + StartCarY);
    Enabled3D = true;

    Init();
  }

  void Init()
  {
    Transform t = CarTF.Find("LensLights");

    if (t == null)
    {
      // Fallback for models whose lights sit under Body; if neither path exists, t stays null and
      // the next line throws.
      t = CarTF.Find("Body").Find("LensLights");
    }

    LensBounds lb = t.GetComponent<LensBounds>();
    if (lb != null)
    {
      _def_fr_fa = lb.FrontFadeAngle;
      _def_fr_efa = lb.FrontEdgeFadeAngle;
      _def_fr_xa = lb.FrontXAngle;
      _def_bk_fa = lb.BackFadeAngle;
      _def_bk_efa = lb.BackEdgeFadeAngle;
      _def_bk_xa = lb.BackXAngle;
    }

    FlaresCount = t.childCount;

    Flares = new CarFlare[FlaresCount];
    RaceMode = false;

    for (int i = 0; i < FlaresCount; i++)
    {
      GameObject go = t.GetChild(i).gameObject;
      Transform wt = go.transform;

      CarFlare cf = Flares[i] = new CarFlare();
      cf.TF = wt;
      cf.Left = go.name.IndexOf("Left") != -1;
      cf.Front = go.name.IndexOf("Front") != -1;
      cf.LensControl = go.GetComponent<LensFlare>();
      // Front flares face backwards relative to the car's yaw, so the camera sees them when it
      // looks along the car from the front.
      cf.StartRotY = cf.Front ? 180 : 0;

      // Caps the brightness at 0.4 and keeps it as the flare's maximum; a flare with no LensFlare
      // keeps Brightness 0 and is skipped by Update.
      if (cf.LensControl != null && cf.LensControl.brightness > 0.4f)
      {
        cf.LensControl.brightness = 0.4f;
      }

      if (cf.LensControl != null)
      {
        cf.Brightness = cf.LensControl.brightness;
      }
    }

    if (RaceMode && !RivalCar)
    {
      ReplaceFlaresLayer();
    }

    Initialized = true;
  }

  public void ReplaceFlareToTexture()
  {
    Enabled3D = false;

    for (int i = 0; i < FlaresCount; i++)
    {
      if (Flares[i] != null)
      {
        if (Flares[i].TF != null)
          Flares[i].TF.gameObject.active = false;
      }
    }
  }

  /// <summary>
  /// Swaps each flare object for an instance of the LayerFlaresLens resource, copying its name,
  /// parent, pose, color and brightness. It then destroys the old object and repoints the CarFlare.
  /// Every flare must have a LensFlare.
  /// </summary>
  void ReplaceFlaresLayer()
  {
    UnityEngine.Object prefab = Resources.Load("LayerFlaresLens", typeof(GameObject));

    for (int i = 0; i < FlaresCount; i++)
    {
      CarFlare cf = Flares[i];
      Transform wt = ((GameObject)Instantiate(prefab)).transform;
      LensFlare lf = wt.GetComponent<LensFlare>();

      wt.name = cf.TF.name;
      wt.parent = cf.TF.parent;
      wt.localPosition = cf.TF.localPosition;
      wt.eulerAngles = cf.TF.eulerAngles;

      lf.color = cf.LensControl.color;
      lf.brightness = cf.LensControl.brightness;

      Destroy(cf.TF.gameObject);

      cf.TF = wt;
      cf.LensControl = lf;
    }
  }

  void Update()
  {
    if (!Initialized)
      return;

    bool Paused = false;

    if (!Enabled3D)
      return;

    RaceMode = false;

    if (!RaceMode)
    {
      Vector3 v;
      v = CameraTF.eulerAngles;
      float camY = v.y, camX = v.x;
      bool CarAtLeft = false; 
      float dX = CarTF.position.x;
      float cameraX = CameraTF.position.x;
      float delta = Mathf.Abs(dX - cameraX);
      // The camera is nearer a point one unit to the car's right when it is on the right side.
      // After the inversion below, CarAtLeft is true when the camera is on the car's left.
      if (Vector3.Distance(CameraTF.position, CarTF.position + CarTF.right) < Vector3.Distance(CameraTF.position, CarTF.position) )
          CarAtLeft = true; //справа машина   

      CarAtLeft = !CarAtLeft;

      CarFlare cf;
      Transform t;
      bool forceLit;

      for (int i = 0; i < FlaresCount; i++)
      {
        cf = Flares[i];
        t = cf.TF;
        forceLit = false;
        if (t != null && cf.LensControl != null)
        {
          float lensStartRot = cf.StartRotY;
          if (lensStartRot > 360)
          {
            lensStartRot -= 360;
          }

          // Example: a front flare (180) with the camera yawed 170 relative to the car gives arc
          // 10.
          float arc = AnglesDiff(lensStartRot, camY - CarTF.eulerAngles.y);
          float fadeAngle = cf.Front ? _def_fr_fa : _def_bk_fa;

          bool edge = false;
          // A flare on the side away from the camera uses the narrower edge fade angle.
          if (cf.Left && !CarAtLeft || !cf.Left && CarAtLeft)
          {
            edge = true;
          }

          if (edge)
          {
            fadeAngle = cf.Front ? _def_fr_efa : _def_bk_efa;
          }

          if (arc > fadeAngle && !forceLit) //отключить фару, если угол больше мертвой зоны
          {
            t.gameObject.active = false;         
          }
          else
          {
            if (RivalCar && RaceMode)
            {
              cf.Brightness = 0.6f;
            }

            float coefX = 1;
            float lightness = cf.Brightness;
            t.gameObject.active = true;

            float xlimit = cf.Front ? _def_fr_xa : _def_bk_xa;

            // Example: xlimit 30, camX 35 gives coefX 5 × 0.1 = 0.5; from camX 40 up, coefX is 0.
            if (camX > xlimit)
            {
              coefX = xlimit + 10 - camX;
              if (coefX >= 0)
                coefX *= 0.1f;
              else
                coefX = 0;
            }

            if (arc <= fadeAngle || forceLit)
            {              
              // Example: arc 10, fadeAngle 80, not edge gives (1 − 0.125) × 3 = 2.625, which is
              // clamped to Brightness, such as 0.4; an edge flare at arc 25 with fadeAngle 30
              // gives about 0.17.
              lightness = (1.0f - arc / fadeAngle) * (edge ? 1 : 3);

              if (lightness < 0)
                lightness = 0;

              if (lightness > cf.Brightness)
                lightness = cf.Brightness;

              if (forceLit)
              {
                lightness = cf.Brightness;
                t.gameObject.active = true;
              }

              if (Paused)
              {
                lightness = 0;
              }

              if (RaceMode && lightness > 0.6f)
              {
                lightness = 0.6f;
              }

              if (Enabled3D)
              {
                cf.LensControl.brightness = lightness * coefX;
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Moves both angles into about −180..180, then folds 360 − (a − b) back below 180 at most four
  /// times. Example: (180, 170) becomes (−180, 170), so 710 gives 350 and then 10.
  /// </summary>
  float AnglesDiff(float _a, float _b)
  {
    if (_a >= 180) _a -= 360;
    if (_b >= 180) _b -= 360;

    float angle = 360 - (_a - _b);
    int iter = 0;

    while (angle >= 180 && ++iter < 5)
    {
      angle = Mathf.Abs(360 - angle);
    }

    return angle;
  }
}
