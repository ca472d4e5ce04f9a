/*
 * Draws the text "100" in a 200 by 200 box at the top-left, using TestStyle, on every GUI pass.
 */
using UnityEngine;

public class TestFonts : MonoBehaviour 
{
    public GUIStyle TestStyle;

    void Start () 
    {
	
    }

    void Update () 
    {
	
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 200, 200), "100", TestStyle);
    }
}
