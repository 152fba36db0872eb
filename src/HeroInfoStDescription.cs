/*
 * A tooltip that fades its background and text in, holds, fades out and then deactivates itself.
 * Init caches the transform and hides the object. Pop changes the text and position and restarts
 * the sequence, while Off hides it at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HeroInfoStDescription : MonoBehaviour
{
	public Image bg;
	public Text txt;
	
	public string Text {
		set {
			txt.text = value;
		}
	}

	public Vector3 LocalPosition {
		set {
			myTrans.localPosition = value;
		}
	}

	Transform myTrans;
	GameObject myObj;
	MaskableGraphic graphic;

	public float fadeInTime = 0.5f;
	public float showTime = 1f;
	public float fadeOutTime = 0.5f;

	readonly Color hideColor = new Color (1f, 1f, 1f, 0f);
	readonly Color showColor = Color.white;

	public void Init ()
	{
		myTrans = transform;
		myObj = gameObject;
		myObj.SetActive (false);
	}
	
	public void Pop (string name, Vector3 position)
	{
		// Deactivating first stops any running PopAction, because Unity stops a MonoBehaviour's
		// coroutines when its GameObject is deactivated. A new pop therefore restarts from
		// transparent.
		myObj.SetActive (false);

		Text = name;
		LocalPosition = position;

		myObj.SetActive (true);
		StartCoroutine (PopAction ());
	}

	public void Off ()
	{
		myObj.SetActive (false);
	}

	void SetColor (Color color)
	{
		bg.color = color;
		txt.color = color;
	}

	IEnumerator PopAction ()
	{
		// With the defaults (0.5 s fade in, 1 s shown, 0.5 s fade out), the tooltip is visible for
		// about 2 s.
		float time = 0f;
		float multiplier = 1 / fadeInTime;

		while (time < fadeInTime) {
			SetColor (Color.Lerp (hideColor, showColor, time * multiplier));
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}

		SetColor (showColor);
		yield return new WaitForSeconds (showTime);

		time = 0f;
		multiplier = 1 / fadeOutTime;

		while (time < fadeOutTime) {
			SetColor (Color.Lerp (showColor, hideColor, time * multiplier));
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}

		SetColor (hideColor);
		yield return new WaitForEndOfFrame ();

		myObj.SetActive (false);
	}
}
