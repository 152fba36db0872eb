/*
 * Slides the attached RectTransform into place on each enable, starting offset by moveVec (500
 * units below by default) and easing out over playTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewsPaperContent : MonoBehaviour
{
    public Vector3 moveVec = Vector3.up * 500.0f;
    public float playTime = 0.5f;
    private RectTransform myRect;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private bool isInitialized;
    void Init()
    {
        if (isInitialized)
            return;
        myRect = gameObject.GetComponent<RectTransform>();
        // The resting position is captured on the first enable, and later enables animate back to
        // it.
        endPosition = myRect.localPosition;
        startPosition = endPosition - moveVec;
        isInitialized = true;
    }
	void OnEnable ()
	{
	    Init();
	    StartCoroutine(PositionAction());
	}

    IEnumerator PositionAction()
    {
        float time = 0.0f;
        // Chosen so the sine's argument reaches π/2 at playTime; for example, 0.5 s gives π per
        // second.
        float multiplier = (1.0f / playTime) * 0.5f * Mathf.PI;
        while (time < playTime)
        {
            myRect.localPosition = Vector3.Lerp(startPosition, endPosition, Mathf.Sin(multiplier * time));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        myRect.localPosition = endPosition;
    }
}
