/*
 * On each enable, sets every child Image to startColor and waits delay seconds when delay is
 * positive. It then lerps them all to endColor over playTime seconds and snaps to endColor at the
 * end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ColorChange : MonoBehaviour
{
	public Color startColor;
	public Color endColor;
	public float delay;

	Image[] imgs;
	public float playTime = 0.5f;

	void Awake ()
	{
		imgs = transform.GetComponentsInChildren<Image> ();
	}

	void OnEnable ()
	{
		StartCoroutine (ChanageColor());
	}
	
	IEnumerator ChanageColor ()
	{
		float time = 0f;
		// This is the reciprocal of playTime: for 0.5 s it is 2, so 0.25 s in gives a ratio of
		// 0.5.
		float multiplyer = Mathf.Pow (playTime, -1f);
		
		if (delay > 0f) {
			for (int i = 0; i < imgs.Length; i++) {
				imgs [i].color = startColor;
			}

			yield return new WaitForSeconds (delay);
		}

		while (time < playTime) {
			Color currentColor = Color.Lerp (startColor, endColor, time * multiplyer);

			for (int i = 0; i < imgs.Length; i++) {
				imgs [i].color = currentColor;
			}

			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}
		
		for (int i = 0; i < imgs.Length; i++) {
			imgs [i].color = endColor;
		}
	}
}
