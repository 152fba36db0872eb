/*
 * Animates a numeric label from its previous value to a new one over playTime, formatting the text
 * through stringFormat. Setting Val starts the count, while InitValue sets the value and text with
 * no animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UICounter : MonoBehaviour
{
    public Text txt;
    public float playTime;
    public string stringFormat = "+ {0}";

    private LargeFloat val = 0;

    public LargeFloat DisplayVal
    {
        set
        {
            txt.text = string.Format(stringFormat, value.ToIntString());
        }
    }
    public LargeFloat Val
    {
        set
        {
            LargeFloat start = val;
            val = value;
            if (start != val)
            {
                StopAllCoroutines();
                StartCoroutine(CounterAni(start, value));
            }
        }
    }

    public void InitValue(LargeFloat value)
    {
        val = value;
        DisplayVal = value;
    }

    IEnumerator CounterAni(LargeFloat startVal, LargeFloat endVal)
    {
        // This is the change per second: going from 0 to 100 with a playTime of 2 gives 50 per
        // second.
        LargeFloat moveVal = (endVal - startVal) * Mathf.Pow(playTime, -1f);
        LargeFloat curVal = startVal;
        float time = 0;
        // The check against val ends a run whose target is no longer the current value.
        while (time < playTime && val == endVal)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            curVal += moveVal * Time.deltaTime;
            DisplayVal = curVal;
        }
        // The text is set to the exact target because per-frame steps can overshoot or undershoot
        // it.
        if (val == endVal)
        {
            DisplayVal = endVal;
        }
    }
}
