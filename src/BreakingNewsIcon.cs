/*
 * Plays a pop-in size animation on the attached RectTransform each time the object is enabled,
 * ending at the size it had when first initialized.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BreakingNewsIcon : MonoBehaviour
{
    public float playSec = 0.5f;
    public float minSize = 0.7f;
    public float maxSize = 1.2f;
    private Vector2 maxSizeVec;
    private Vector2 minSizeVec;
    private Vector2 endSizeVec;
    private RectTransform myRect;
    private bool isInitialized;

    void Init()
    {
        if (isInitialized)
            return;

        myRect = gameObject.GetComponent<RectTransform>();
        // Captured once, so later enables return to this size even if the object was disabled
        // mid-animation.
        endSizeVec = myRect.sizeDelta;
        minSizeVec = endSizeVec * minSize;
        maxSizeVec = endSizeVec * maxSize;

        isInitialized = true;
    }
	void OnEnable ()
	{
	    Init();
	    StartCoroutine(ScaleAction());
	}

    IEnumerator ScaleAction()
    {
        myRect.sizeDelta = minSizeVec;

        float time = 0.0f;
        // Each of the two phases takes half of playSec, which is 0.25 s by default.
        float maxTime = playSec * 0.5f;

        while (time < maxTime)
        {
            // The phase runs to 0.8π rather than π/2: the weight peaks at 1 (maxSize) at 62.5% of
            // the phase and ends near 0.59. With the defaults, the size ends at about 0.7 + 0.5 ×
            // 0.59 ≈ 0.99 of its base before the second phase.
            myRect.sizeDelta = Vector2.Lerp(minSizeVec, maxSizeVec, Mathf.Sin((time / maxTime) * Mathf.PI * 0.8f));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        var startSize = myRect.sizeDelta;
        time = 0.0f;

        while (time < maxTime)
        {
            myRect.sizeDelta = Vector2.Lerp(startSize, endSizeVec, Mathf.Sin((time / maxTime) * Mathf.PI * 0.5f));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        myRect.sizeDelta = endSizeVec;
    }
}
