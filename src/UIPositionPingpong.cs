/*
 * Moves the object between its first recorded local position and that position plus moveVec, one
 * leg every cycle seconds, after an optional delay. Directions alternate each leg, and with isLoop
 * off it stops after the first leg. The origin is read only on the first Init, so later enables
 * restart from the same origin rather than from where the last run stopped.
 */
using UnityEngine;
using System.Collections;

public class UIPositionPingpong : MonoBehaviour {
	public float cycle = 1f;
    public float delay;
    public Vector3 moveVec = Vector3.up * 100f;

    public bool isLoop = true;
	
	private Transform myTrans;
	private GameObject myObj;

	private Vector3 startPosition;
	private Vector3 endPosition;
    private bool isInitialized;

	private void Awake () {
		Init();
	}

    /// <summary>
    /// Awake and OnEnable both call this; the flag keeps startPosition from being re-read from a
    /// position that is already partway through the motion.
    /// </summary>
    private void Init() {
        if (isInitialized)
            return;
        myTrans = transform;
        myObj = gameObject;
		startPosition = myTrans.localPosition;
        isInitialized = true;
    }

	void OnEnable () {
        Init();
		StopAllCoroutines ();
		StartCoroutine("PositionPingPongAction");
	}

	private IEnumerator PositionPingPongAction () {
		endPosition = startPosition + moveVec;
		Vector3 start = startPosition;
		Vector3 end = endPosition;
		if (delay > 0f) {
            myTrans.localPosition = startPosition;
			yield return new WaitForSeconds(delay);
		}
		while (myObj.activeSelf) {
            float time = 0f;
			while (time < cycle) {
				myTrans.localPosition = Vector3.Lerp(start, end, time / cycle);
				yield return new WaitForEndOfFrame ();
				time += Time.deltaTime;
			}
			myTrans.localPosition = end;
			// The position snaps to the exact end first so the last frame's deltaTime cannot leave
			// it short; the swap then makes the next leg run back the other way.
			Swap(ref start, ref end);
            if (!isLoop)
                break;
		}
	}

	void Swap (ref Vector3 a, ref Vector3 b) {
		Vector3 c = a;
		a = b;
		b = c;
	}
}
