/*
 * A floating "+amount" label that rises and fades over one second, then hides itself and goes back
 * to its owner through onFinished so DisplayText can reuse it from its pool.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GoldTxtFX : MonoBehaviour {
	/// <summary>
	/// End offset from the local origin; MoveUpAni moves linearly toward it.
	/// </summary>
	private Vector3 moveVec = new Vector3(20, 90);
	
	public Text txt;

	private GameObject myObj;
	private Transform myTrans;
	private Action<GoldTxtFX> onFinished;

	public LargeFloat Gold {
		set {
			txt.text = string.Format("+{0}", value.ToString());
		}
	}

	public Color TxtColor {
		get {
			return txt.color;
		}
		set {
			txt.color = value;
		}
	}

	public void Init(Action<GoldTxtFX> onFinished) {
		myObj = gameObject;
		myTrans = transform;
		myObj.SetActive(false);
		this.onFinished = onFinished;
	}

	public void Play() {
		myObj.SetActive(true);
		// Both animations use the same duration; AlphaAni is the one that ends the effect.
		StartCoroutine(MoveUpAni(1f));
		StartCoroutine(AlphaAni(1f));
	}

	private IEnumerator MoveUpAni(float playTime) {
		myTrans.localPosition = Vector3.zero;
		float time = 0f;
		while (time < playTime){
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			myTrans.localPosition = moveVec * (time / playTime);
		}
		// Snaps to the exact end point, since time usually passes playTime a little.
		myTrans.localPosition = moveVec;
	}

	private IEnumerator AlphaAni(float playTime) {
		Color startColor = txt.color;
		startColor.a = 1;
		Color endColor = new Color(txt.color.r, txt.color.g, txt.color.b, 0);
		txt.color = startColor;
		float time = 0f;
		while (time < playTime) {
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			txt.color = Color.Lerp(startColor, endColor, time / playTime);
		}
		
		// The object is hidden before the callback, so the pool gets it back inactive.
		myObj.SetActive(false);
		onFinished(this);
	}
}
