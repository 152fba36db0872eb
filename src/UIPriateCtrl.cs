/*
 * Controls a pirate sprite: it walks into place, idles, and attacks with a three-second cooldown.
 * Init must run first; it records the current position as the walk's end point and hooks animation
 * completion. PlayIntro shows the pirate and walks it in, then calls the given callback.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIPriateCtrl : MonoBehaviour {
    private const int atk_min_sec = 3;
    private const string ANI_WALK = "PirateWalk";
    private const string ANI_IDLE = "PirateIdle";
    private const string ANI_ATK = "PirateAttack";

    public tk2dSpriteAnimator ani;

    private Vector3 startPos;
    private Vector3 endPos;
    private Transform myTrans;
    private GameObject myObj;
    public float introSec = 1;
    private DateTime atkTime = DateTime.Now;

    public void Init() {
        myObj = gameObject;
        myTrans = transform;
        endPos = startPos = myTrans.localPosition;
        // The walk starts 130 units left of the placed position.
        startPos.x -= 130;
        ani.AnimationCompleted = AnimationCompleted;
    }

    private void AnimationCompleted(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
        // Clips that play once, such as the attack, fall back to idle when they finish.
        if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once) {
            anim.Play(ANI_IDLE);
        }
    }

    public void Off() {
        myObj.SetActive(false);
    }

    public void PlayIntro(Action onFinish) {
        myObj.SetActive(true);
        StartCoroutine(Action(onFinish));
    }

    public bool Attack() {
        DateTime now = DateTime.Now;
        // Returns false without attacking while the cooldown is running. The first call can
        // attack, since atkTime starts at the moment the object is created.
        if (atkTime > now) {
            return false;
        }

        ani.Play(ANI_ATK);
        // The next attack is allowed 3 seconds after this one, measured by the system clock.
        atkTime = now.Add(new TimeSpan(0, 0, atk_min_sec));
        return true;
    }

    private IEnumerator Action(Action onFinish) {
        float time = 0;
        float multiplier = 1 / introSec;

        ani.Play(ANI_WALK);
        while (time < introSec) {
            // The position moves linearly over introSec. With introSec 1, it is halfway at 0.5 s.
            myTrans.localPosition = Vector3.Lerp(startPos, endPos, time * multiplier);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        myTrans.localPosition = endPos;
        ani.Play(ANI_IDLE);

        if (onFinish != null) {
            onFinish();
        }
    }
}
