/*
 * Plays the boss-stage intro each time the object is enabled. It stops the background music, plays
 * the intro sound, slides the top and bottom banners 800 units apart, and fades a black overlay
 * away after a delay. The overlay coroutine ends the sequence by starting the boss music and
 * deactivating the object. A later enable therefore replays the intro from the start positions
 * cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BossStageFX : MonoBehaviour
{
	public Transform topObj;
	public Transform botObj;

	public MaskableGraphic imgBoss;

	public GameObject bgRed;
	public MaskableGraphic bgBlack;

	GameObject myObj;

	Vector3 startPosTop;
	Vector3 startPosBot;

	void Awake ()
	{
		myObj = gameObject;

		// These are cached once so every replay starts from the scene positions, not from where
		// the last slide ended.
		startPosTop = topObj.localPosition;
		startPosBot = botObj.localPosition;
	}

	void OnEnable ()
	{
		AudioManager.Instance.StopBGM ();
		AudioManager.Instance.Play ("fx_ingame_boss_intro");

		float moveTime = 2f;
		float blackFade = 0.2f;
		StartCoroutine (WaningTxtAction (topObj, startPosTop, startPosTop + Vector3.left * 800f, moveTime, blackFade));
		StartCoroutine (WaningTxtAction (botObj, startPosBot, startPosBot + Vector3.right * 800f, moveTime, blackFade));
		// The overlay waits moveTime (2 s) before its 0.2 s fade, so it finishes after the banners
		// have slid.
		StartCoroutine (ColorChange (bgBlack, new Color (0f, 0f, 0f, 0.6f), new Color (0f, 0f, 0f, 0f), blackFade, moveTime));
	}

	IEnumerator ColorChange (MaskableGraphic obj, Color start, Color end, float changeSec, float delay = 0)
	{
		obj.color = start;
		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}

		float time = 0f;
		if (changeSec > 0) {
			float multipllier = 1 / changeSec;
			while (time < changeSec) {
				obj.color = Color.Lerp (start, end, time * multipllier);
				yield return new WaitForEndOfFrame ();
				time += Time.deltaTime;
			}
		}
		
		// It snaps to the end color despite frame overshoot, then hands over to the boss music and
		// hides itself.
		obj.color = end;
		AudioManager.Instance.PlayBGM ("bgm_ingame_boss");
		myObj.SetActive (false);
	}

	IEnumerator WaningTxtAction (Transform trans, Vector3 start, Vector3 end, float moveSec, float hideSec)
	{
		MaskableGraphic obj = trans.GetComponent<MaskableGraphic> ();
		Color startColor = Color.white;
		Color endColor = new Color (1f, 1f, 1f, 0f);
		
		obj.color = startColor;
		
		float time = 0f;
		float multiplier = 1 / moveSec;
		while (time < moveSec) {
			
			trans.localPosition = Vector3.Lerp (start, end, time * multiplier);
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}
		trans.localPosition = end;
		
		time = 0f;
		multiplier = 1 / hideSec;
		while (time < moveSec) {
			obj.color = Color.Lerp (startColor, endColor, time * multiplier);
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}
		obj.color = endColor;
	}
}
