/*
 * Plays a hero's sprite animations for the type and grade given to Init, keeping one main, one FX
 * and several background FX clips per State. InitAniClip looks clips up by name and stores each
 * state's length in seconds, which Play returns to callers for timing. Play turns FX objects on or
 * off depending on whether a clip exists, and clips that play once fall back to Wait through the
 * completion callback. Reborn temporarily replaces the library with a black sequence stepping down
 * through grades.
 */
using System;
using System.Collections;
using UnityEngine;

public class HeroAniCtrl : MonoBehaviour {
	const string ANI_NAME_FORMAT = "{0}{1}";

	public tk2dSpriteAnimator aniMain;
	public tk2dSpriteAnimator aniFX;
	public tk2dSpriteAnimator[] aniFXBg;
	public tk2dSpriteAnimator aniText;
	public UISpeechBubble bubble;
	public tk2dSprite[] sprite;
	
	public enum State {
		Wait = 0, Walk, Atk, SkillReady, SkillFire,
		Victory, Damage
	}

	private string Name;

	private GameObject objFx;
	private GameObject[] objsFxBg;
	private GameObject objText;

	private HeroType type;
	private HeroGrade grade;

	private tk2dSpriteAnimationClip[] aniClip;
	private tk2dSpriteAnimationClip[] aniFXClip;
	private tk2dSpriteAnimationClip[,] aniFXBgClip;
	/// <summary>
	/// Seconds per state, frames divided by fps: 12 frames at 8 fps gives 1.5.
	/// </summary>
	private float[] aniLength;

	public HeroGrade Grade {
		get {
			return grade;
		}
	}

	/// <summary>
	/// Sprites get consecutive orders starting at value minus the background count: value 300 with
	/// 2 backgrounds and 4 sprites gives 298, 299, 300, 301.
	/// </summary>
	public int SortingOrder {
		get {
			return aniMain.Sprite.SortingOrder;
		}
		set {
			int order = value - aniFXBg.Length;
			for (int i = 0; i < sprite.Length; i++) {
				sprite[i].SortingOrder = order++;
			}
		}
	}

	/// <summary>
	/// Runs only on the first Init, detected by objFx still being null.
	/// </summary>
	private void InitObj() {
		if (bubble != null) {
			bubble.Init(UISpeechBubble.Mode.Txt);
		}

		aniMain.AnimationCompleted = AnimationCompleted;
		if (aniText != null) {
			objText = aniText.gameObject;
		}

		objFx = aniFX.gameObject;
		objsFxBg = new GameObject[aniFXBg.Length];
		for (int i = 0; i < objsFxBg.Length; i++) {
			objsFxBg[i] = aniFXBg[i].gameObject;
		}
	}

	public void Init(HeroData data) {
		Init(data.type, data.grade);
	}

	public void Init(HeroType type, HeroGrade grade) {
		this.type = type;
		this.grade = grade;
		Name = string.Format(ANI_NAME_FORMAT, type, grade);
		aniMain.Library = HeroMgr.Instance.GetAnimation(type, grade);

		if (objFx == null) {
			InitObj();
		}
		// Reborn clears the completion callback, so each Init sets it again.
		aniMain.AnimationCompleted = AnimationCompleted;

		InitAniClip();
		Idle();
	}

	private void InitAniClip() {
		State[] values = (State[])Enum.GetValues(typeof(State));

		aniClip = new tk2dSpriteAnimationClip[values.Length];
		aniFXClip = new tk2dSpriteAnimationClip[values.Length];
		aniFXBgClip = new tk2dSpriteAnimationClip[aniFXBg.Length, values.Length];
		aniLength = new float[values.Length];

		for (int i = 0; i < aniClip.Length; i++) {
			string aniName = string.Format(ANI_NAME_FORMAT, Name, values[i].ToString());
			string aniFXName = string.Format(ANI_NAME_FORMAT, type.ToString(), values[i].ToString());

			aniClip[i] = aniMain.GetClipByName(aniName);
			aniFXClip[i] = aniFX.GetClipByName(aniFXName);
			for (int j = 0; j < aniFXBg.Length; j++) {
				// Background clip names contain a two-digit slot index, e.g. slot 0 gives BG00
				// between the type and the state.
				string aniFXBgName = string.Format("{0}BG{1:D2}{2}", type, j, values[i]);
				aniFXBgClip[j, i] = aniFXBg[j].GetClipByName(aniFXBgName);
			}
			
			// If there is no main clip the FX clip sets the length, and with neither the length is
			// 0.
			if (aniClip[i] == null) {
				if (aniFXClip[i] != null) {
					aniLength[i] = aniFXClip[i].frames.Length / aniFXClip[i].fps;
				}
				else {
					aniLength[i] = 0f;
				}
			}
			else {
				aniLength[i] = aniClip[i].frames.Length / aniClip[i].fps;
			}
		}
	}

	public float Play(State state) {
		int i = (int)state;
		
		// FX objects are turned on or off for every state, but their clips are only played for the
		// two skill states.
		objFx.SetActive(aniFXClip[i] != null);
		for (int j = 0; j < aniFXBg.Length; j++) {
			objsFxBg[j].SetActive(aniFXBgClip[j, i] != null);
		}

		switch (state){
		case State.SkillReady: case State.SkillFire:
			if (aniFXClip[i] != null) {
				aniFX.Play(aniFXClip[i]);
			}
			for (int j = 0; j < aniFXBg.Length; j++) {
				if (aniFXBgClip[j, i] != null) {
					aniFXBg[j].Play(aniFXBgClip[j, i]);
				}
			}
			aniMain.Play(aniClip[i]);
			break;
		default:
			aniMain.Play(aniClip[i]);
			break;
		}
		return aniLength[i];
	}

	public void Stop() {
		aniMain.Stop();
		aniFX.Stop();
		if (aniText != null) {
			aniText.Stop();
		}

		for (int i = 0; i < aniFXBg.Length; i++) {
			aniFXBg[i].Stop();
		}
	}

	public float GetPlayTime(State state) {
		return aniLength[(int)state];
	}

	public float Attack() {
		return Play(State.Atk);
	}

	public float Idle() {
		return Play(State.Wait);
	}

	public float Walk() {
		return Play(State.Walk);
	}

	public float SkillReady() {
		return Play(State.SkillReady);
	}

	public float SkillFire() {
		return Play(State.SkillFire);
	}

	public float Victory() {
		return Play(State.Victory);
	}

	public float Damage() {
		return Play(State.Damage);
	}

	public void Reborn() {
		StartCoroutine(RebornAction());
	}

	private IEnumerator RebornAction() {
		// Clearing the callback stops the Victory clip from returning to Idle; Init sets it again.
		aniMain.AnimationCompleted = null;
		Victory();
		yield return new WaitForSeconds(0.5f);
		aniMain.Library = HeroMgr.Instance.GetRebornAnimation();
		int nGrade = (int)grade;
		// Steps from the current grade down to 0 at 0.4 seconds each: grade index 2 plays three
		// clips over 1.2 seconds.
		while (nGrade >= 0) {
			aniMain.Play(string.Format("{0}{1}Black", type.ToString(), (HeroGrade)nGrade));
			yield return new WaitForSeconds(0.4f);
			nGrade--;
		}
	}

	public void LevelUp() {
		// Uses background slot 0 and fixed clip names, whatever the hero's type.
		objText.SetActive(true);
		objsFxBg[0].SetActive(true);
		objFx.SetActive(true);
		aniText.Play("TxtLevelUp");
		aniFXBg[0].Play("BG02LevelUp");
		aniFX.Play("FXLevelUp");
	}

	public void Talk(string str) {
		bubble.Talk(str);
	}

	private void AnimationCompleted(tk2dSpriteAnimator tkAnimator, tk2dSpriteAnimationClip clip) {
		// Only clips that play once fall back to Wait; looping clips continue.
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once) {
			Idle();
		}
	}
}
