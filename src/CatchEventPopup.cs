/*
 * Shows one of several banner objects. It fades every UI graphic under it in, holds, then fades
 * out, hides itself and runs an optional callback. Init must run before Play because it collects
 * the graphics that are tinted. Play also returns the fixed total length for callers that wait
 * rather than pass a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CatchEventPopup : MonoBehaviour
{
    private const float FADE_IN_SEC = 0.2f;
    private const float FADE_OUT_SEC = 0.5f;
    private const float SHOW_DELAY_SEC = 1f;
    /// <summary>
    /// Equals the full sequence: 0.2 s fade-in + 1 s hold + 0.5 s fade-out = 1.7 s.
    /// </summary>
    private const float TOTAL_PLAY_TIME = 1.7f;

    public GameObject[] objs;

    private MaskableGraphic[] imgs;

    private GameObject myObj;
    private Transform myTrans;

    private Action onFinished;

    private readonly Color hideColor = new Color(1, 1, 1, 0);
    private readonly Color showColor = Color.white;

    public void Init()
    {
        myObj = gameObject;
        myTrans = transform;
        // Everything is switched on first because GetComponentsInChildren, called without
        // includeInactive, skips inactive children. Graphics under a hidden banner would otherwise
        // never be tinted.
        myObj.SetActive(true);

        for(int i=0; i<objs.Length; i++)
        {
            objs[i].SetActive(true);
        }

        imgs = myTrans.GetComponentsInChildren<MaskableGraphic>();
        myObj.SetActive(false);
    }

	public float Play(int index, Action onFinished = null)
    {
        for(int i=0; i<objs.Length; i++)
        {
            // Only the chosen banner stays active, but all collected graphics are tinted,
            // including those under hidden banners.
            objs[i].SetActive(i == index);
        }
        
        this.onFinished = onFinished;
        gameObject.SetActive(true);
        FadeIn(FadeInComplete);
        return TOTAL_PLAY_TIME;
    }

    private void FadeInComplete()
    {
        // Fade-out starts only once fade-in has finished; its 1 s delay is the hold time.
        FadeOut(FadeOutComplete);
    }

    private void FadeOutComplete()
    {
        myObj.SetActive(false);

        if (onFinished != null)
        {
            onFinished();
        }
    }

    private void FadeIn(Action onFinished)
    {
        StartCoroutine(ColorChange(hideColor, showColor, FADE_IN_SEC, onFinished, 0));
    }

    private void FadeOut(Action onFinished)
    {
        StartCoroutine(ColorChange(showColor, hideColor, FADE_OUT_SEC, onFinished, SHOW_DELAY_SEC));
    }

    private void SetColor(Color color)
    {
        for(int i=0; i<imgs.Length; i++)
        {
            imgs[i].color = color;
        }
    }

    /// <summary>
    /// Lerps every collected graphic from start to end over playTime, after an optional delay. It
    /// then sets end exactly, because the last frame's fraction stays below 1, and runs the
    /// callback.
    /// </summary>
    private System.Collections.IEnumerator ColorChange(Color start, Color end, float playTime, Action onFinished, float delay=0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        float time = 0;

        while(time < playTime)
        {
            SetColor(Color.Lerp(start, end, time / playTime));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        SetColor(end);

        if (onFinished != null)
            onFinished();
    }
}
