/*
 * The same timed fade as the Image version, but for child tk2d sprites and without a start delay:
 * every sprite lerps from startColor to endColor over playTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ColorChangeTk2d : MonoBehaviour
{
	public Color startColor;
	public Color endColor;

	tk2dBaseSprite[] imgs;
	public float playTime = 0.5f;

	void Awake ()
	{
		imgs = transform.GetComponentsInChildren<tk2dBaseSprite> ();
	}

	void OnEnable ()
	{
		StartCoroutine (ChanageColor());
	}
	
	IEnumerator ChanageColor ()
	{
		float time = 0f;
		float multiplyer = Mathf.Pow (playTime, -1f);
		
		while ( time < playTime) {
			Color currentColor = Color.Lerp (startColor, endColor, time * multiplyer);
			
			for (int i = 0; i < imgs.Length; i++) {
				imgs [i].color = currentColor;
			}
			
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}
		
		// Setting endColor here makes it exact despite the final frame step overshooting.
		for (int i = 0; i < imgs.Length; i++) {
			imgs [i].color = endColor;
		}
	}
}
