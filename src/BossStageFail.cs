/*
 * Shows the boss-failure screen and returns to the dungeon map. Init must run first: it builds a
 * delegate that toggles the five parts together, and it records each child graphic's color plus a
 * fully transparent copy. Pop reveals the parts in timed steps. OK, or a 10 second timeout,
 * switches menus and fades every graphic out over one second. Then it hides the object and calls
 * the finish callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BossStageFail : MonoBehaviour
{
	const float fade_out_time = 1f;

	public GameObject objBg;
	public GameObject objTitle;
	public GameObject objHero;
	public GameObject objDescription;
	public GameObject btnConfirm;

	GameObject myObj;

	MaskableGraphic[] graphics;

	Color[]	showColor;
	Color[]	hideColor;

	System.Action onFinished;

	bool isConfirmed;

	System.Action<bool> _setActiveAll;

	public void Init (System.Action onFinish)
	{
		myObj = gameObject;
		onFinished = onFinish;

		_setActiveAll += objBg.SetActive;
		_setActiveAll += objTitle.SetActive;
		_setActiveAll += objHero.SetActive;
		_setActiveAll += objDescription.SetActive;
		_setActiveAll += btnConfirm.SetActive;

		// The parts are switched on briefly so that GetComponentsInChildren, which skips inactive
		// children by default, finds their graphics.
		_setActiveAll (true);

		graphics = myObj.GetComponentsInChildren<MaskableGraphic> ();
		
		showColor = new Color[graphics.Length];
		hideColor = new Color[graphics.Length];

		for (int i = 0; i < graphics.Length; i++) {//showColor 와 hideColor 초기화
			showColor[i] = hideColor[i] = graphics[i].color;
			hideColor[i].a = 0f;
		}
		
		_setActiveAll (false);
	}
	
	public void Pop ()
	{
		Manager<PopupMgr>.Instance.Close (PopupType.HeroInfo);

		_setActiveAll (false);

		myObj.SetActive (true);
		isConfirmed = false;

		// Restores full colors in case a previous fade-out left the graphics transparent.
		SetColor (showColor);

		StartCoroutine (PopAction());
	}

	public void OnClickOK ()
	{
		// Guard so a second click or the 10 second auto confirm during the fade-out doesn't switch
		// menus a second time.
		if (myObj.activeSelf && !isConfirmed) {
			isConfirmed = true;
			Manager<MenuMgr>.Instance.ActiveMenu (MenuMgr.MenuType.DungeonMap);
			Manager<MapMgr>.Instance.Refresh();
			FadeOut ();
		}
	}
	
	IEnumerator PopAction ()
	{
		objBg.SetActive (true);
		yield return new WaitForSeconds (0.5f);

		objTitle.SetActive (true);
		objHero.SetActive (true);
		yield return new WaitForSeconds (0.5f);

		objDescription.SetActive (true);
		yield return new WaitForEndOfFrame();
		btnConfirm.SetActive (true);

		// If nobody presses OK within 10 seconds, the screen confirms itself.
		yield return new WaitForSeconds (10f);
		
		OnClickOK ();
	}

	public void FadeOut ()
	{
		StartCoroutine (FadeOutAction());
	}

	IEnumerator FadeOutAction ()
	{
		float time = 0f;
		// This equals 1 / fade_out_time because that constant is one second.
		float multiplier = 1f;

		while (time < fade_out_time) {
			SetColor (showColor, hideColor, time * multiplier);
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}

		SetColor (hideColor);
		yield return new WaitForEndOfFrame ();
		myObj.SetActive (false);
		
		if (onFinished != null) {
			onFinished ();
		}
	}

	/// <summary>
	/// Start and end are indexed by graphic position, so both arrays must come from the same
	/// graphics array, as built in Init.
	/// </summary>
	void SetColor (Color[] start, Color[] end, float ratio)
	{
		for (int i = 0; i < graphics.Length; i++) {
			graphics[i].color = Color.Lerp (start[i], end[i], ratio);
		}
	}

	void SetColor (Color[] color)
	{
		for (int i = 0; i < graphics.Length; i++) {
			graphics[i].color = color[i];
		}
	}
}
