/*
 * Fades a UI object in or out by lerping the colors of every MaskableGraphic and tk2dSprite under
 * it between their original color and a fully transparent copy. Init collects the children and
 * caches both color sets once; every public call goes through it first. A new fade cancels the one
 * running, and a fade-out deactivates the object when it ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIAlphaAction : MonoBehaviour
{
    GameObject myObj;
    MaskableGraphic[] graphicObj;
    Color[] showColor;
    Color[] hideColor;

    tk2dSprite[] sprite;

    public float playTime = 1;

	void Awake()
	{
        Init();
	}

    void Init()
    {
        // Runs only once; Awake, SetActive and the fades call it, whichever comes first.
        if (myObj != null)
            return;

        myObj = gameObject;
        myObj.SetActive(true);
        graphicObj = myObj.GetComponentsInChildren<MaskableGraphic>();
        sprite = myObj.GetComponentsInChildren<tk2dSprite>();

        // Both arrays hold the graphics first and then the sprites, so a sprite's slot is its
        // index plus the graphic count.
        showColor = new Color[graphicObj.Length + sprite.Length];
        hideColor = new Color[showColor.Length];

        for (int i = 0; i < graphicObj.Length; i++)
        {
            // The hide color keeps the original RGB and only sets alpha to zero.
            hideColor[i] = showColor[i] = graphicObj[i].color;
            hideColor[i].a = 0;
        }
        for (int i = graphicObj.Length; i < showColor.Length; i++)
        {
            hideColor[i] = showColor[i] = sprite[i - graphicObj.Length].color;
            hideColor[i].a = 0;
        }
    }

    public void SetActive(bool isActive)
    {
        Init();
        myObj.SetActive(isActive);
        SetColor(isActive ? showColor : hideColor);        
    }

    public void FadeIn()
    {
        FadeIn(null);
    }

	public void FadeOut()
	{
		FadeOut(null);
	}

	public void FadeIn(Action onFinished)
    {
        Init();
        myObj.SetActive(true);
        // A new fade cancels any fade still running, so only one drives the colors at a time.
        StopAllCoroutines();
        StartCoroutine(ChangeColorAction(hideColor, showColor, onFinished));
    }

	public void FadeOut(Action onFinished)
	{
        Init();
        myObj.SetActive(true);
        // The object is deactivated after any caller callback has run.
        onFinished += FadeOutFinished;
		StopAllCoroutines();
		StartCoroutine(ChangeColorAction(showColor, hideColor, onFinished));
	}

    
    private void FadeOutFinished()
    {
        myObj.SetActive(false);
    }


    private void SetColor(Color[] startColor, Color[] endColor, float ratio)
    {
        for (int i = 0; i < graphicObj.Length; i++)
        {
            graphicObj[i].color = Color.Lerp(startColor[i], endColor[i], ratio);
        }
        for (int i = graphicObj.Length; i < showColor.Length; i++)
        {
            sprite[i - graphicObj.Length].color = Color.Lerp(startColor[i], endColor[i], ratio);
        }
    }
    
    private void SetColor(Color[] color)
    {
        for (int i = 0; i < graphicObj.Length; i++)
        {
            graphicObj[i].color = color[i];
        }
        for (int i = graphicObj.Length; i < showColor.Length; i++)
        {
            sprite[i - graphicObj.Length].color = color[i];
        }
    }


    IEnumerator ChangeColorAction(Color[] startColor, Color[] endColor, Action onFinished = null)
    {
        float time = 0;
        // The fade ratio is time divided by playTime. With playTime 1, colors are halfway at 0.5
        // seconds.
        float multiplier = 1f / playTime;
        while (time < playTime)
        {
            SetColor(startColor, endColor, time * multiplier);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // Sets the exact end colors before the callback, since the last frame stops short of ratio
        // 1.
        SetColor(endColor);
        if (onFinished != null)
            onFinished();   
    }
}
