/*
 * Shows one countdown badge for an active buff. On stores the end time and callback, then starts a
 * coroutine that redraws the remaining time every physics step until the clock passes the end. Off
 * then hides the badge, runs the callback and returns it through the shared static recycle
 * function. Init must run first, and SetRecycleFunc must be set before any Off.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class UISkillRemainTimer : MonoBehaviour 
{
	private const string TIME_FORMAT = "{0}:{1:D2}";

	public Text txtTime;
	public Image imgIcon;

	private Action onFinish;
	private DateTime endTime;

	private GameObject myObj;
	private Transform myTrans;

	private BuffSkillType skillType;

	/// <summary>
	/// Over an hour shows total minutes, so 1h 5m 9s becomes "65:09". Under a minute shows seconds
	/// rounded up, so 4.2 s becomes "5".
	/// </summary>
	private TimeSpan RemainTime {
		set 
		{
			if (value.Hours > 0)
				txtTime.text = string.Format (TIME_FORMAT, value.Hours * 60 + value.Minutes, value.Seconds);
			else if (value.Minutes > 0)
				txtTime.text = string.Format (TIME_FORMAT, value.Minutes, value.Seconds);
			else
				txtTime.text = (value.Seconds + (value.Milliseconds > 0 ? 1 : 0)).ToString ();
		}
	}

	public Sprite Icon 
	{
		set { imgIcon.overrideSprite = value; }
	}

	public Vector3 LocalPosition 
	{
		set { myTrans.localPosition = value; }
	}

	private static Action<BuffSkillType, UISkillRemainTimer> recycleFunc = null;

	public static void SetRecycleFunc(Action<BuffSkillType, UISkillRemainTimer> recycleFunc) 
	{	
		UISkillRemainTimer.recycleFunc = recycleFunc;
	}

	public UISkillRemainTimer Init() 
	{
		myObj = this.gameObject;
		myTrans = this.transform;

		myObj.SetActive(false);

		return this;
	}
	
	public void On(BuffSkillType skillType, DateTime endTime, Action onFinished) 
	{
		this.skillType = skillType;
		this.endTime = endTime;
		this.onFinish = onFinished;

		myObj.SetActive(true);

		StartCoroutine(TimerAction());
	}

	public void Off() 
	{
		myObj.SetActive(false);

		if (onFinish != null) onFinish ();
		recycleFunc(skillType, this);
	}

	/// <summary>
	/// Reads the wall clock each step, so time keeps passing while frames stall. After the loop it
	/// shows zero, waits for the end of the frame, then calls Off.
	/// </summary>
	private IEnumerator TimerAction() 
	{
		DateTime now = DateTime.Now;

		do {

			RemainTime = endTime.Subtract(now);
			yield return new WaitForFixedUpdate();

			now = DateTime.Now;

		} while (now < endTime);

		RemainTime = TimeSpan.Zero;

		yield return new WaitForEndOfFrame();

		Off();
	}
}
