/*
 * Keeps a nitro charge capped at 300 that drains while enabled and notifies the race controller
 * when it runs out.
 */
using System; 
using UnityEngine; 

public class NitroController
{
    const float MAX_VALUE = 300;
    float NitroValue;
    bool Enabled;
    RT_RaceController GC;

    public NitroController(RT_RaceController _rc)
    {
        NitroValue = 0;
        Enabled = false;
        GC = _rc;
    }

    public void AddNitro(float _value)
    {
        NitroValue += _value;
        if (NitroValue > MAX_VALUE)
            NitroValue = MAX_VALUE;
    }

    public float GetCurrentPercentValue()
    {
        return NitroValue / MAX_VALUE;
    }

    public void EnableNitro()
    {
        Enabled = true;
    }

    public void DisableNitro()
    {
        Enabled = false;
    }

    public void Update()
    {
        if (Enabled)
        {
            // Drains 60 per second, so a full 300 charge lasts five seconds; the value can end
            // slightly below zero.
            NitroValue -= 60 * Time.deltaTime;
            if (NitroValue <= 0)
            {
                Enabled = false;
                GC.DisableNitroHandler();
            }
        }
    }
}
