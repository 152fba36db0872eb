/*
 * Pulses the object's local scale from startScale up to endScale and back, each half taking cycle
 * seconds. It then rests one cycle at startScale and repeats while the object stays active. Every
 * enable starts the loop, which uses the transform and GameObject cached in Awake.
 */
using UnityEngine;
using System.Collections;

public class UINewIcon : MonoBehaviour
{

	private Transform myTrans; // 갱신된 트랜스폼을 미리캐싱 해놓기 위해 사용
	private GameObject myObj;
	public Vector3 startScale = Vector3.one;
	public Vector3 endScale = new Vector3 (1.2f, 1.2f, 1f);
	private float cycle = 0.5f;

	private void Awake () {
		myTrans = transform;
		myObj = gameObject;
	}

	void OnEnable () {
		StartCoroutine(ScaleAction());
	}

	private IEnumerator ScaleAction () {
		float time, multiplier;
		time = 0f;
		// multiplier is 1/cycle and turns elapsed seconds into a 0..1 lerp fraction; with cycle
		// 0.5, time 0.25 gives 0.5, halfway between the two scales.
		multiplier = 1f/cycle;
		while (myObj.activeSelf) {
			time = 0f;
			while (time < cycle) {
				myTrans.localScale = Vector3.Lerp(startScale, endScale, time * multiplier);
				yield return new WaitForEndOfFrame ();
				time += Time.deltaTime;
			}
			time = 0f;
			while (time < cycle) {
				myTrans.localScale = Vector3.Lerp(endScale, startScale, time * multiplier);
				yield return new WaitForEndOfFrame ();
				time += Time.deltaTime;
			}
			myTrans.localScale = startScale;
			yield return new WaitForSeconds(cycle);	
		}
	}

	void Swap (ref Vector3 a, ref Vector3 b) {
		Vector3 c = a;
		a = b;
		b = c;
	}
}
