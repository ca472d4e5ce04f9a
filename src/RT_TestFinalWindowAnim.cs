/*
 * Runs a list of UI animation steps one after another in a coroutine, waiting out each step's
 * delay and then feeding its Perfomer callback a progress value rising from 0 to 1 over its
 * duration. Releasing the left mouse button sets SkipState, which jumps the current step to 1 and
 * moves on to the next. Start passes an empty list, so only the end handler runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RT_TestFinalWindowAnim : MonoBehaviour {
    public RectTransform TitleTF;
    public RectTransform CarBlockTF;
    public Image CarStateLineTF;
    public bool SkipState;

	private static Action fw;

    void Start() {
        CarStateLineTF.fillAmount = 0.86f;

        List<RT_UIAnimComb> combs = new List<RT_UIAnimComb>();
        StartCoroutine(PlanAnimCombination(combs,
            () => {
                Debug.Log("end");
            }
        ));
    }

    void Update() {
        if (Input.GetMouseButtonUp(0)) {
            SkipState = true;
        }
    }

    IEnumerator PlanAnimCombination(List<RT_UIAnimComb> _combs, System.Action _end_handler) {
        for (int i = 0; i < _combs.Count; ++i) {
            RT_UIAnimComb comb = _combs[i];

            float time = 0f;
            float duration = comb.Duration;
            float percent = 0f;

            if (comb.Delay > 0f) {
                yield return new WaitForSeconds(comb.Delay);
            }

            while (percent < 1f) {
                if (SkipState) {
                    comb.Perfomer(1f);
                    // The flag is cleared, so each release skips just one step.
                    SkipState = false;
                    break;
                }

                time += Time.deltaTime;
                // Progress is elapsed time over duration, clamped to 1; e.g. 0.3 s into a 0.5 s
                // step gives 0.6.
                percent = time / duration;
                if (percent > 1f) {
                    percent = 1f;
                }

                comb.Perfomer(percent);

                yield return null;
            }
        }

        _end_handler();
    }
}
