/*
 * Base for menu screens that the UI controller opens and closes. On the first Open it resolves the
 * controller references, builds the screen once and localizes its labels, and on wide displays it
 * shrinks the root once.
 */
using KGFUtils;
using UnityEngine;
using UnityEngine.UI;

public class RT_UIBaseScreen : MonoBehaviour {
    public GameObject RootGO;
    public EUIScreen ScreenID;
    public EUIScreen ParentScreen;
    public Text[] LabelsForLocalize;
    protected GameController GC;
    protected RT_UIController UIC;
    protected UIEventConroller EventC;
    protected bool HasBuilded = false;
    protected string ArrayNameInLocaliz;
    bool HighScreenRatioCorrect = false;
    Vector3 OriginalLocalSize;
    public virtual void Open() {
        if (UIC == null) {
            UIC = RT_UIController.Instance;
        }
        if (EventC == null) {
            EventC = UIC.GC.EventControl;
        }
        if (GC == null) {
            GC = UIC.GC;
        }
        if (!HasBuilded)
            Build();

        // For example, a 2.0 ratio scales the root by 1 − 0.2 × 0.7 = 0.86. The flag keeps
        // repeated opens from shrinking it again, and the Garage screen is never scaled.
        var Ratio = (float)Screen.width / (float)Screen.height;
        if (Ratio > 1.8f && !HighScreenRatioCorrect && ScreenID != EUIScreen.Garage) {
            HighScreenRatioCorrect = true;
            RootGO.transform.localScale *= 1f-((Ratio - 1.8f) * 0.7f);
        }

        RootGO.SetActiveRecursively(true);
    }
    protected virtual void Build() {
        HasBuilded = true;
        Localize();
    }
    public virtual void Close() {
        RootGO.SetActiveRecursively(false);
    }
    /// <summary>
    /// Each label i takes entry i of the ArrayNameInLocaliz array, converted to upper case; the
    /// array must have at least as many entries as there are labels.
    /// </summary>
    protected virtual void Localize() {
        var _lockup = Localiz.Structs[ArrayNameInLocaliz];
        for (int i = 0; i < LabelsForLocalize.Length; i++) {
            LabelsForLocalize[i].text = _lockup[i].ToUpper();
        }
    }
}
