/*
 * Spins and scales the attached RectTransform in on enable, turning it rotationCnt full turns
 * while it grows from minScale to full scale over playSec; Close plays the reverse scale with the
 * same spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewsPaper : MonoBehaviour
{
    public int rotationCnt = 3;
    public float minScale = 0.2f;
    public float playSec = 0.5f;
    private Vector3 maxSize;
    private Vector3 minSize;
    private float startAngle;
    private float endAngle;
    RectTransform myRect;
    private bool isInitialized;
    void Init()
    {
        if (isInitialized)
            return;
        myRect = gameObject.GetComponent<RectTransform>();
        maxSize = Vector3.one;  
        minSize = new Vector3(minScale, minScale, 1.0f);
        // With the default of 3 turns this is 1080 degrees; startAngle stays 0.
        endAngle = 360 * rotationCnt;
        isInitialized = true;
    }
	void OnEnable ()
	{
	    Init();
	    StartCoroutine(RotaionAndScale(minSize, maxSize));
	}

    void Close()
    {
        StartCoroutine(RotaionAndScale(maxSize, minSize));
    }

    IEnumerator RotaionAndScale(Vector3 start, Vector3 end)
    {
        float time = 0.0f;
        // sin(time × multiplier) reaches 1 at time = playSec, easing out; for example, at half of
        // playSec the weight is sin(π/4) ≈ 0.71.
        float multiplier = Mathf.PI * 0.5f / playSec;

        while (time < playSec)
        {
            var ratio = Mathf.Sin(time * multiplier);
            myRect.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(startAngle, endAngle, ratio));
            myRect.localScale = Vector3.Lerp(start, end, ratio);

            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // 0 degrees matches a whole number of turns, so this snap is invisible, and the scale
        // lands exactly on end.
        myRect.rotation = Quaternion.Euler(0, 0, 0);
        myRect.localScale = end;
    }
}
