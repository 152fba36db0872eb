/*
 * Slides a popup between a hidden and a shown local position over popSec seconds, optionally
 * growing or shrinking it on the way. Init must run first: it caches the object and RectTransform,
 * computes the slide offset and snaps the window closed. Pop and Close switch state at once and
 * start a coroutine. Each coroutine checks state every frame and quits if the opposite call has
 * taken over, so only the latest request completes. A finished close notifies PopupMgr and runs
 * the callback.
 */
using System.Collections;
using UnityEngine;

public class PopupWindow : MonoBehaviour
{
	public enum State
	{
		Pop,
		Close
	}

	public PopupType myType;
	public Vector3 hidePosition = new Vector3(0, 1200, 0);
	public Vector3 popPosition = Vector3.zero;
	protected GameObject myObj;
	private RectTransform myRect;
	private Vector3 popVec;
	public float popSec = 0.5f;
	public bool isScaleAction = true;
	private Vector3 scaleVec;
	protected State state = State.Close;

	public virtual void Init()
	{
		myObj = gameObject;
		myRect = GetComponent<RectTransform>();
		scaleVec = Vector3.one;
		// With the defaults, (0,0,0) minus (0,1200,0) gives (0,-1200,0), so popping slides the
		// window down 1200 units.
		popVec = popPosition - hidePosition;
		SetClose();
	}

	public void SetActive(bool isActive)
	{
		myObj.SetActive(isActive);
	}

	protected void SetPop()
	{
		myRect.localScale = Vector3.one;
		myRect.localPosition = popPosition;
		myObj.SetActive(true);
		state = State.Pop;
	}

	protected void SetClose()
	{
		myRect.localScale = Vector3.one;
		myRect.localPosition = hidePosition;
		myObj.SetActive(false);
		state = State.Close;
	}

	public virtual void Pop()
	{
		// A repeated Pop is ignored. State is set before the coroutine starts so that a Close
		// during the slide can interrupt it.
		if (state == State.Pop)
			return;

		state = State.Pop;
		myObj.SetActive(true);
		
		switch (myType)
		{
			case PopupType.Relic:
				Manager<AudioManager>.Instance.Play("fx_relic_popup");
				break;

			default:
				Manager<AudioManager>.Instance.Play("PopupIn");
				break;
		}

		StartCoroutine(PopTrans());
	}

	public virtual void Close(System.Action onFinish)
	{
		if (state == State.Close)
			return;
		
		Manager<AudioManager>.Instance.Play("fx_popup_confirm");

		state = State.Close;
		StartCoroutine(CloseTrans(onFinish));
	}


	public virtual void Close()
	{
		Close(null);
	}

	public void Toggle()
	{
		switch (state)
		{
			case State.Pop:
				Close();
				break;
			case State.Close:
				Pop();
				break;
		}
	}

	private IEnumerator PopTrans()
	{
		if (isScaleAction)
			myRect.localScale = Vector3.zero;

		myRect.localPosition = hidePosition;
		float timeRatio = 0;

		while (timeRatio < 1)
		{
			yield return new WaitForEndOfFrame();
			// Closed during the slide: the close takes the window over.
			if (state == State.Close)
				yield break;
			// With popSec 0.5 at 60 fps the ratio grows about 0.033 per frame, taking about 30
			// frames. It may overshoot 1, and SetPop then snaps the final values.
			timeRatio += Time.deltaTime / popSec;
			if (isScaleAction)
				myRect.localScale = scaleVec * timeRatio;
			myRect.localPosition = hidePosition + popVec * timeRatio;
		}
		SetPop();
	}

	private IEnumerator CloseTrans(System.Action onFinish = null)
	{
		myRect.localScale = Vector3.one;
		myRect.localPosition = popPosition;
		float timeRatio = 0;

		while (timeRatio < 1)
		{
			yield return new WaitForEndOfFrame();
			// Popped again during the slide: the pop takes the window over.
			if (state == State.Pop)
				yield break;
			timeRatio += Time.deltaTime / popSec;
			if (isScaleAction)
				myRect.localScale = Vector3.one * (1 - timeRatio);
			myRect.localPosition = popPosition - popVec * timeRatio;
		}
		SetClose();
		// This runs only when the close finishes uninterrupted.
		Manager<PopupMgr>.Instance.Close(myType);

		if (onFinish != null)
			onFinish();
	}
}
