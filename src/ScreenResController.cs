/*
 * Lowers the render resolution for graphics levels below High and restores the native size that
 * Init records; Init must run first. Changes are applied by a coroutine on ExternalController at
 * the end of a frame, which rechecks the width and retries when the request did not take effect.
 */
using UnityEngine;
using System.Collections;

public static class ScreenResController 
{
    static int NativeWidth;
    static int NativeHeight;
    static bool Initialized;

    static int CheckCount;

    public static void Init()
    {
        if (Initialized) return;

        NativeWidth = Screen.width;
        NativeHeight = Screen.height;

        Initialized = true;
    }

    public static void SetLevel(GraphicsLevelE _level)
    {
        if (_level == GraphicsLevelE.High) return;

        int _lvl_num = (int)_level;
        // For level value 1 the divider is 1.5, so a 1920-wide screen becomes 1280; for value 0 it
        // is 2, giving 960.
        float _divider = 1f -(float)(_lvl_num - 2) * 0.5f;

        int width = Mathf.RoundToInt((float)NativeWidth / _divider);
        int height = Mathf.RoundToInt((float)NativeHeight / _divider);
        SetResolution(width, height);
        Debug.Log("Screen.SetResolution " + width + " " + height);
    }

    public static void Reset()
    {
        SetResolution(NativeWidth, NativeHeight);
        Debug.Log("Screen.SetResolution reset " + NativeWidth + " " + NativeHeight);
    }

    static void SetResolution(int _width, int _height)
    {
        ExternalController.Instance.StartCoroutine(_setRes(_width, _height));
    }

    static IEnumerator _setRes(int _width, int _height)
    {
        yield return new WaitForEndOfFrame();

        CheckCount = 0;

        Screen.SetResolution(_width, _height, true);
        Debug.Log("!!! set" + _width + " " + _height);

        while (true) {
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForEndOfFrame();

            // CheckCount rises before the test, so at most three retries follow the first request,
            // and the fourth check ends the loop.
            CheckCount++;
            int _cur_width = Screen.width;

            RT_RaceUIController _uic = UnityEngine.Object.FindObjectOfType<RT_RaceUIController>();
            if (_uic != null) _uic.RescaleCarBlock();


            // A width off by more than 5%, such as 1920 against a target of 1280 (640/1280 = 0.5),
            // triggers another request.
            if((float)Mathf.Abs(_cur_width - _width) / (float)_width > 0.05f && CheckCount < 4)
            {
                Screen.SetResolution(_width, _height, true);
                Debug.Log("!!! reset" + Mathf.Abs(_cur_width - _width) / _width + " " + CheckCount);
            
            }
            else {
                Debug.Log("!!! break " + _cur_width);
                break;
            }
        }


        yield return null;
    }

}
