/*
 * Scales the object between its scale at Awake and that scale times maxScale, one leg every cycle
 * seconds after an optional delay. Direction swaps after each leg, and it stops after one leg when
 * isLoop is false. Each enable starts a new run from startScale.
 */
using UnityEngine;
using System.Collections;

public class UIScalePingpong : MonoBehaviour {
	public float maxScale;
	public float cycle = 1f;
	public float delay;
	
	public bool isLoop = true;
	private Vector3 startScale;
	private Vector3 endScale;
	
	private Transform myTrans;
	private void Awake () {
        myTrans = transform;
        startScale = myTrans.localScale;
        endScale = myTrans.localScale * maxScale;
        // Only x and y grow, because z is kept; with maxScale 1.5 and a scale of (2,2,1), endScale
        // is (3,3,1).
        endScale.z = startScale.z;
	}
	
	void OnEnable () {
		StartCoroutine(ScalePingpong(startScale, endScale));
	}
	
	private IEnumerator ScalePingpong (Vector3 start, Vector3 end) {
		myTrans.localScale = start;
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);

		}
		do {
			float time = 0f;
			while (time < cycle) {
				myTrans.localScale = Vector3.Lerp(start, end, time / cycle);
				yield return new WaitForEndOfFrame();
				time += Time.deltaTime;
			}

			myTrans.localScale = end;
			Swap(ref start, ref end);
		} while (isLoop);

	}

	void Swap (ref Vector3 a, ref Vector3 b) {
		Vector3 c = a;
		a = b;
		b = c;
	}
}
