/*
 * Applies a sky configuration from a text asset at scene start, to the assigned sky or, if none,
 * the shared TOD_Sky instance; with no text asset nothing is loaded.
 */
using UnityEngine;

// Example to load a different sky configuration when starting a scene.
public class TOD_LoadSkyFromFile : MonoBehaviour
{
    // Sky to apply the configuration to.
    public TOD_Sky sky;
    // Configuration text file.
    public TextAsset textAsset;

    protected void Start()
    {
        if (!sky)
        {
            sky = TOD_Sky.Instance;
        }
        if (textAsset)
        {
            sky.LoadParameters(textAsset.text);
        }
    }
}
