/*
 * Animates a UI object by looping its local position up and down, its local scale in and out, or
 * both. The loop runs between the values captured at Init and those values offset by
 * upDownAniDistance or multiplied by scaleAniSize. Init must run first, because it caches the
 * GameObject and Transform that Active and both coroutines use, and it leaves the object hidden.
 * Active(true) shows the object and restarts whichever animations are flagged, and each loop keeps
 * running until the object is inactive.
 */
using System.Collections;
using UnityEngine;

public class UIActionImoticon : MonoBehaviour
{
    public float cycle = 1;
    public float scaleAniSize = 1.5f;
    public float upDownAniDistance = 100;

    private GameObject myObj;
    private Transform myTrans;
    public bool isScaleAni = false;
    public bool isUpDownAni = false;

    private Vector3 endPosition;
    private Vector3 startPosition;
    private Vector3 startScale;
    private Vector3 endScale;

    public void Init()
    {
        myObj = gameObject;
        myTrans = transform;

        // The start values come from the current transform, so Init must be called while the
        // object is at its rest pose; for example, localPosition (0,0,0) with a distance of 100
        // gives endPosition (0,100,0).
        endPosition = startPosition = myTrans.localPosition;
        endScale = startScale = myTrans.localScale;
        endPosition += Vector3.up * upDownAniDistance;
        endScale *= scaleAniSize;

        Active(false);
    }

    public void Active(bool isActive)
    {
        if (isActive)
        {
            Active();
        }
        else
        {
            myObj.SetActive(false);
        }
    }

    private void Active()
    {
        myObj.SetActive(true);
        // Stopping the earlier loops first keeps two coroutines from driving the same transform
        // when Active is called twice.
        StopAllCoroutines();

        // With a cycle of zero or less the object is shown but not animated, and the coroutines
        // never divide by cycle.
        if (cycle > 0)
        {
            if (isUpDownAni)
            {
                StartCoroutine(ActiveUpDownAction());
            }
            if (isScaleAni)
            {
                StartCoroutine(ActiveScaleAction());
            }
        }
    }

    IEnumerator ActiveScaleAction()
    {
        Vector3 start = startScale;
        Vector3 end = endScale;
        while (myObj.activeSelf)
        {
            float time = 0;
            while (time < cycle)
            {
                myTrans.localScale = Vector3.Lerp(start, end, time / cycle);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
            myTrans.localScale = end;
            // Swapping the ends makes the next pass run backwards, so with a cycle of 1 the object
            // moves up for one second and back down for the next.
            SwapVec(ref start, ref end);
        }
    }

    IEnumerator ActiveUpDownAction()
    {
        Vector3 start = startPosition;
        Vector3 end = endPosition;
        while (myObj.activeSelf)
        {
            float time = 0;
            while (time < cycle)
            {
                myTrans.localPosition = Vector3.Lerp(start, end, time / cycle);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
            myTrans.localPosition = end;
            SwapVec(ref start, ref end);
        }
    }

    private void SwapVec(ref Vector3 a, ref Vector3 b)
    {
        Vector3 c = a;
        a = b;
        b = c;
    }
}
