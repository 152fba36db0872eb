/*
 * Shows a buff effect over a hero in timed steps: a magic circle for the given time, a hero
 * animation named White plus type and grade for 0.2 seconds, then a second circle sprite with an
 * icon that pulses between two colors while the object stays active. Each step copies the parent
 * HeroAniCtrl's sorting order so the parts stay layered with the hero. Off hides everything.
 */
using System.Collections;
using UnityEngine;

public class HeroBuffFX : MonoBehaviour {
	public tk2dSprite imgCircle;
	public tk2dSpriteAnimator heroAni;
	public tk2dSprite imgIcon;
	public string magicCircleName;
	public string ingCircleName;
	public Color startColor = new Color(1f, 1f, 1f, 0.2f);
	public Color endColor = Color.white;
	public float cycle = 2f;
	protected int sortingOrder = -1;

	/// <summary>
	/// Circle, animation and icon are placed around the given order: 300 gives 299, 301 and 302.
	/// </summary>
	virtual public int SortingOrder {
		set {
			sortingOrder = value;
			int order = value - 1;
			imgCircle.SortingOrder = order;
			order += 2;
			heroAni.Sprite.SortingOrder = order++;
			imgIcon.SortingOrder = order;
		}
	}

	protected GameObject[] objImg;
	protected GameObject myObj;
	protected HeroAniCtrl parent;
	protected int[] spriteId;

	private void Awake() {
		myObj = gameObject;
		objImg = new GameObject[3];
		objImg[0] = imgCircle.gameObject;
		objImg[1] = heroAni.gameObject;
		objImg[2] = imgIcon.gameObject;
		// Index 0 is the opening circle sprite and index 1 the ongoing one used in the pulse.
		spriteId = new int[] { imgCircle.GetSpriteIdByName(magicCircleName)
			, imgCircle.GetSpriteIdByName(ingCircleName) };
		myObj.SetActive(false);
		// Inactive until On; parent is the HeroAniCtrl whose sorting order is followed.
		parent = myObj.GetComponentInParent<HeroAniCtrl>();
	}

	public void On(float magicCircleTime, HeroType type, HeroGrade grade) {
		string aniName = string.Format("White{0}{1}", type, grade);
		// All three parts are hidden first so each step of OnFX shows them in order.
		for (int i = 0; i < objImg.Length; i++) {
			objImg[i].SetActive(false);
		}
		myObj.SetActive(true);
		heroAni.Play(aniName);
		StartCoroutine(OnFX(magicCircleTime));
	}

	virtual protected IEnumerator OnFX(float magicCirleTime) {
		imgCircle.color = endColor;
		imgCircle.SetSprite(spriteId[0]);
		objImg[0].SetActive(true);
		UpdateSortingOrder();

		yield return new WaitForSeconds(magicCirleTime);
		objImg[1].SetActive(true);
		UpdateSortingOrder();
		
		yield return new WaitForSeconds(0.2f);
		objImg[1].SetActive(false);
		imgCircle.SetSprite(spriteId[1]);
		objImg[2].SetActive(true);

		float time = 0f;
		int dir = 1;
		imgCircle.color = startColor;

		while (isActiveAndEnabled) {
			UpdateSortingOrder();
			yield return new WaitForEndOfFrame();

			time += Time.deltaTime;
			// Direction flips once per full cycle: with cycle 2, time 2.5 flips and leaves 0.5, so
			// the color moves back and forth.
			while (time >= cycle) {
				dir *= -1;
				time -= cycle;
			}
			if (dir == 1) {
				imgCircle.color = Color.Lerp(startColor, endColor, time / cycle);
			}
			else {
				imgCircle.color = Color.Lerp(endColor, startColor, time / cycle);
			}
		}

		UpdateSortingOrder();
	}

	public void Off() {
		myObj.SetActive(false);
	}

	protected void UpdateSortingOrder() {
		// Reassigns only when the parent's order has changed.
		if (sortingOrder != parent.SortingOrder) {
			SortingOrder = parent.SortingOrder;
		}
	}
}
