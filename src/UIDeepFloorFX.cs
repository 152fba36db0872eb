/*
 * Plays a one-shot effect that fades all child graphics in over fadeInTime, holds them for
 * showTime, then fades them out over fadeOutTime. At the end it calls the callback and hides
 * itself. Init records each graphic's current colour as its shown colour and a transparent copy as
 * its hidden colour, so it must run before Play while the graphics are at their visible colours.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIDeepFloorFX : MonoBehaviour 
{
	public readonly float fadeInTime = 1;
	public readonly float showTime = 0.5f;
	public readonly float fadeOutTime = 1;

	private MaskableGraphic[] graphics;
	private Color[] showColor;
	private Color[] hideColor;

	private GameObject myObj;

	public void Init()
	{
		myObj = gameObject;
		myObj.SetActive (true);

		graphics = myObj.GetComponentsInChildren<MaskableGraphic>();
		showColor = new Color[graphics.Length];
		hideColor = new Color[graphics.Length];
		for (int i = 0; i < graphics.Length; i++)
		{
			showColor[i] = hideColor[i] = graphics[i].color;
			hideColor[i].a = 0;
		}

		myObj.SetActive (false);
	}

	public void Play(Action onFinished =  null)
	{
		// Restarting stops an earlier run, and that run's callback is then never called.
		StopAllCoroutines ();
		myObj.SetActive (true);
		StartCoroutine (Action (onFinished));
	}

	IEnumerator Action(Action onFinished)
	{
		float time = 0;
		float multiplier = 1f / fadeInTime;
		while (time < fadeInTime)
		{
			SetColor (hideColor, showColor, time * multiplier);
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		// The shown colours are set exactly because the last fade step stops short of a ratio of
		// 1.
		SetColor (showColor);
		yield return new WaitForSeconds (showTime);

		time = 0;
		multiplier = 1f / fadeOutTime;
		while (time < fadeOutTime)
		{
			SetColor (showColor, hideColor, time * multiplier);
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		SetColor (hideColor);

		if (onFinished != null) 
		{
			onFinished ();
		}
		// The object is hidden only after the callback, so the callback still sees it active.
		myObj.SetActive (false);

	}




	private void SetColor(Color[] color)
	{
		for (int i = 0; i < graphics.Length; i++)
		{
			graphics[i].color = color[i];
		}
	}

	private void SetColor(Color[] sColor, Color[] eColor , float ratio)
	{
		for (int i = 0; i < graphics.Length; i++)
		{
			graphics[i].color = Color.Lerp(sColor[i], eColor[i] , ratio);
		}
	}
}
