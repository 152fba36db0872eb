/*
 * Dims a 720 by 1280 screen around a highlight rectangle with four panels: above, below, left and
 * right of it. The top, left and right panels are hidden when their size would be zero or
 * negative.
 */
using UnityEngine;

public class UITutorialBG : MonoBehaviour
{
	const int SCREEN_WIDTH = 720;
	const int SCREEN_HEIGHT = 1280;
	
	public RectTransform rectTop;
	public RectTransform rectDown;
	public RectTransform rectLeft;
	public RectTransform rectRight;
	GameObject myObj;

	public void Init ()
	{
		myObj = gameObject;
	}

	public void Play(Rect rect){
		// Rect y counts down from the top: a rect at y 200 with height 300 gives a 200-high top
		// panel and a 780-high bottom panel.
		Vector2 size = new Vector2 (SCREEN_WIDTH, rect.yMin);
		rectTop.sizeDelta = size;
		rectTop.gameObject.SetActive ( size.x>0 && size.y>0);

		size.y = (SCREEN_HEIGHT) - (rect.height + rect.yMin);
		rectDown.sizeDelta = size;
		
		size.x = rect.xMin;
		size.y = rect.height;
		rectLeft.sizeDelta = size;
		Vector3 tmpVec = rectLeft.localPosition;
		tmpVec.y = -rect.yMin;
		rectLeft.localPosition = tmpVec;
		rectLeft.gameObject.SetActive ( size.x>0 && size.y>0);

		size.x = SCREEN_WIDTH - (rect.width + rect.xMin);
		size.y = rect.height;
		tmpVec.x = rectRight.localPosition.x;
		rectRight.localPosition = tmpVec;
		rectRight.sizeDelta = size;
		rectRight.gameObject.SetActive (size.x > 0 && size.y > 0);
		
		myObj.SetActive (true);
	}

	public void SetActive(bool isAtive){
		myObj.SetActive (isAtive);
	}
}
