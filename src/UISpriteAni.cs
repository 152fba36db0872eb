/*
 * Plays frame animations on an Image by stepping its override sprite through one of two sprite
 * arrays, spread evenly over the clip's playTime entry. playId is bumped on every Play and wraps
 * at 10, so older coroutines stop at their next frame. A non-looping clip that finishes hands back
 * to the idle clip on loop. Init must run before Play to fill the name map and the sprite table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UISpriteAni : MonoBehaviour {

	public Image img;
	public string[] clipNames;
	public float[] playTime;
	public Sprite[] ani01;
    public Sprite[] ani02;
	private Dictionary<string, int> dicClipIndex;
	private Sprite[][] sprite;
	private int playId;
	private int idleAniIndex = -1;

	public void Init (int idleAniIndex = 0) {
		if (img == null) {
			img = gameObject.GetComponent<Image>();
		}
		this.idleAniIndex = idleAniIndex;
		dicClipIndex = new Dictionary<string, int>();
		// Each name maps to its position, so clipNames[i] plays sprite[i] for playTime[i] seconds;
		// a duplicate name makes Add throw.
		for (int i = 0; i < clipNames.Length; i++) {
			dicClipIndex.Add (clipNames[i], i);
		}
		sprite = new Sprite[2][];
        sprite [0] = ani01;
        sprite[1] = ani02;
        playId = 0;
        if (isActiveAndEnabled) {
            Play(idleAniIndex, true);
        }
	}

	public void Play (string clipName, bool isLoop = false) {
		StartCoroutine (PlayAction (dicClipIndex [clipName], isLoop));
	}

	public void Play (int index, bool isLoop = false) {
		if (index >= sprite.Length || index < 0) {
			return;
		}
		StartCoroutine (PlayAction (index, isLoop));
	}

	private IEnumerator PlayAction (int index, bool isLoop = false) {
		int myId;
		float time, endTime, frameTime;
		int frameIndex;
		Sprite[] imgs;
		playId ++;
		playId %= 10;
		myId = playId;
		endTime = playTime[index];
		imgs = sprite [index];
		// A 1 s clip with 4 frames gives 0.25 s per frame, so at time 0.6, floor(0.6 / 0.25)
		// selects frame 2.
		frameTime = endTime / imgs.Length;
		do {
			time = 0f;
			while (playId == myId && time < endTime) {
				frameIndex = Mathf.FloorToInt (time / frameTime);
				img.overrideSprite = imgs [frameIndex];
				yield return new WaitForEndOfFrame ();
				time += Time.deltaTime;
			}
			if (myId == playId) {
				// Snaps to the last frame, which the time check above would otherwise skip past.
				img.overrideSprite = imgs [imgs.Length - 1];
			}
		} while (myId == playId && isLoop);
		if (myId == playId && !isLoop) {
			Play (idleAniIndex, true);
		}
	}
}
