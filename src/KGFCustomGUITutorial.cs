/*
 * Supplies the KGFICustomGUI members with a fixed name and header text, a null icon, and a Render
 * that draws nothing.
 */
using UnityEngine;

public class KGFCustomGUITutorial : KGFObject, KGFICustomGUI
{
    #region KGFICustomGUI methods

    public string GetName()
    {
        return "KGFCustomGUITutorial";
    }

    public string GetHeaderName()
    {
        return "Custom GUI Tutorial";
    }

    public Texture2D GetIcon()
    {
        return null;
    }

    public void Render()
    {
    }

    #endregion
}
