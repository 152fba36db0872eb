/*
 * Shakes the camera sideways around where it started, then returns it to the position Awake
 * recorded.
 */
using UnityEngine;
using System.Collections;

public class InGameCamera : MonoBehaviour {
	Transform myTrans;
	Vector3 idlePosition;

	void Awake()
	{
		myTrans = transform;
		idlePosition = myTrans.localPosition;
	}

	public void Shake(float power = 30f)
	{
		base.StartCoroutine(ShakeAction(power));
	}
	
	IEnumerator ShakeAction(float power)
	{
		float startTime = Time.time;
		
		float height = power;
		float playTime = 0.4f;
		float heightAcc = height / playTime;
		
		float width = power * 1.3f;
		float widthAcc = width / (playTime * 0.7f);
		
		float multiplier = 12f*Mathf.PI;
		float multiplier2 = 17f*Mathf.PI;
		
		Vector3 startPosition = myTrans.localPosition;
		
		while (height > 0f)
		{
			float time = Time.time - startTime;
			// Two sines at 6 Hz and 8.5 Hz, weighted 3:7, move x only. The width starts at 1.3 ×
			// power and shrinks to 0 in 0.28 s, while height keeps the loop running for 0.4 s.
			float wRatio = ((3f * Mathf.Sin(multiplier*time)) + (7f * Mathf.Sin(multiplier2*time))) / 10f;
			
			myTrans.localPosition = startPosition;
			myTrans.localPosition += Vector3.left * width * wRatio;
			
			yield return new WaitForEndOfFrame();
			
			height -= Time.deltaTime * heightAcc;
			width = Mathf.Clamp(width - Time.deltaTime * widthAcc, 0f, width);
		}
		
		myTrans.localPosition = idlePosition;
	}
}
