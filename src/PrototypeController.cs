/*
 * Binds five UI sliders to prototype parameters kept in PlayerPrefs. Load reads each saved slider
 * position (0.5 by default), maps it linearly into that parameter's range and writes the result
 * into PrototypeParams.Parameters. UpdateSlider then saves every slider position and refreshes the
 * value labels. NewGame restores normal time scale and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrototypeController : MonoBehaviour 
{
    public Slider[] ParamsSliders;
    public Text[] ParamsValues;
    private string[] ParamsUnits;
    private float[] MinLimits;
    private float[] MaxLimits;

    private bool _loaded;

	public void Load () 
    {
        // Keeps UpdateSlider calls made while the sliders are being set from returning anything
        // but early.
        _loaded = false;

        ParamsUnits = new string[] { "м", "кмч", "с", "кмч", "%" };
        MinLimits = new float[] { 100.0f, 100.0f, 10.0f, 60.0f, 0.0f };
        MaxLimits = new float[] { 2000.0f, 250.0f, 90.0f, 250.0f, 100.0f };

        PrototypeParams.Parameters = new float[5];
        for (int i = 0; i < 5; i++)
        {
            float _slider_value = PlayerPrefs.GetFloat("Slider" + i, 0.5f);
            // Linear map: slider 0.5 on the first parameter gives 100 + 1900 * 0.5 = 1050.
            PrototypeParams.Parameters[i] = MinLimits[i] + (MaxLimits[i] - MinLimits[i]) * _slider_value;
            ParamsSliders[i].value = _slider_value;
        }

        _loaded = true;
        UpdateSlider(0);
	}

    public void UpdateSlider(int _id)
    {
        if (!_loaded)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            float _slider_value = ParamsSliders[i].value;
            PlayerPrefs.SetFloat("Slider" + i, _slider_value);

            ParamsValues[i].text = Mathf.RoundToInt(MinLimits[i] + (MaxLimits[i] - MinLimits[i]) * _slider_value) + ParamsUnits[i];
        }

        PlayerPrefs.Save();
    }

    public void NewGame()
    {
        Time.timeScale = 1.0f;
        Application.LoadLevel(0);
    }
}
