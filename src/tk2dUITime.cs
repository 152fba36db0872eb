/*
 * Supplies a frame delta that ignores Time.timeScale; Init seeds it, and each Update recomputes it
 * from real or unscaled time.
 */
using UnityEngine;

public static class tk2dUITime
{
	static double lastRealTime = 0.0f;
	static float _deltaTime = 0.016666668f;
	
	public static float deltaTime { get { return _deltaTime; } }

	public static void Init()
	{
    	lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;	
	}
	
	public static void Update()
	{
   		float currentTime = Time.realtimeSinceStartup;
		if (Time.timeScale < 0.001f)
		{
			// Near-zero timeScale: use real time since the last Update, capped at 0.06666667
			// seconds.
			_deltaTime = Mathf.Min(0.06666667f, (float)(currentTime - lastRealTime));
		}
		else
		{
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = currentTime;
	}
}
