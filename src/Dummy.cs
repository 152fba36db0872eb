/*
 * Shows a training dummy image that swaps between normal, hit and broken sprites taken from one
 * sprite library, and plays a hit effect with a sideways shake when struck. Hit starts three
 * coroutines together. One shows the hit sprite for a quarter second, one hides the effect object
 * once its clip stops, and one shakes the main image with shrinking amplitude before snapping it
 * back to the position recorded in Awake. The broken flag blocks further hits and decides which
 * sprite the hit coroutine returns to.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class Dummy : MonoBehaviour
{
    #region user values
    const string NORMAL_SPRITE = "Dummy_for_training";
    const string HIT_SPRITE = "Dummy_for_training_hit";
    const string BROKEN_SPIRTE = "Broken_Dummy_for_training";

    public Image imgMain;
    public tk2dSpriteAnimator fxAni;

    /// <summary>
    /// Static, so every Dummy instance shares this one library.
    /// </summary>
    private static ResourceLibrary<Sprite> dummyLibrary = new ResourceLibrary<Sprite>(3, "Img/Training/Dummy");
    #endregion

    #region properties
    /// <summary>
    /// The setter swaps the sprite at once and resizes the image to that sprite's native size.
    /// </summary>
    public bool IsBroken
    {
        get
        {
            return isBroken;
        }
        set
        {
            isBroken = value;

            if (value)
            {
                imgMain.overrideSprite = dummyLibrary.GetItem(BROKEN_SPIRTE);
            }
            else
            {
                imgMain.overrideSprite = dummyLibrary.GetItem(NORMAL_SPRITE);
            }

            imgMain.SetNativeSize();
        }
    }
    #endregion

    #region fields
    /// <summary>
    /// Rest position captured once in Awake; DamageShake always ends here rather than at its own
    /// start position.
    /// </summary>
    private Vector3 idlePosition;
    private Transform shakeObj;
    #endregion

    #region private variables
    private bool isBroken;
    #endregion

    #region initialize
    void Awake()
    {
        shakeObj = imgMain.transform;
        idlePosition = shakeObj.localPosition;
    }

    /// <summary>
    /// Disabling the object stops any running hit coroutines, so re-enabling reapplies the sprite
    /// for the current flag and hides the effect object they may have left showing.
    /// </summary>
    void OnEnable()
    {
        if (IsBroken)
        {
            imgMain.overrideSprite = dummyLibrary.GetItem(BROKEN_SPIRTE);
        }
        else
        {
            imgMain.overrideSprite = dummyLibrary.GetItem(NORMAL_SPRITE);
        }

        fxAni.gameObject.SetActive(false);
    }
    #endregion

    #region public methods
    public void Hit()
    {
        if (IsBroken)
        {
            return;
        }

        // Stopping first clears any clip still running from an earlier hit before the effect is
        // shown and played again.
        fxAni.Stop();
        fxAni.gameObject.SetActive(true);
        fxAni.Play("DummyHitFX");

        // Coroutines cannot start on an inactive object; in that case the effect is still
        // activated and played, and the next OnEnable hides it.
        if (isActiveAndEnabled)
        {
            StartCoroutine(DummyHit());
            StartCoroutine(WaitingPlayEnd(fxAni, "DummyHitFX"));
            StartCoroutine(DamageShake());
        }
    }

    public void Hit(float delay)
    {
        // Calls the parameterless Hit after delay seconds, so the broken check happens when it
        // fires, not now.
        Invoke("Hit", delay);
    }
    #endregion

    #region private methods
    IEnumerator DummyHit()
    {
        imgMain.overrideSprite = dummyLibrary.GetItem(HIT_SPRITE);
        yield return new WaitForSeconds(0.25f);
        // IsBroken is read again after the wait, so a dummy broken during the hit ends on the
        // broken sprite.
        imgMain.overrideSprite = dummyLibrary.GetItem(IsBroken ? BROKEN_SPIRTE : NORMAL_SPRITE);
    }

    IEnumerator DamageShake()
    {
        // Height starts at 20 and drops 70 per second, reaching zero after about 0.29 s, before
        // playTime's 0.5 s, so height normally ends the loop.
        float playTime = 0.5f;
        float time = 0;
        float height = 20f;
        const float heightAcc = 70;

        var startPosition = shakeObj.localPosition;
        var shakeDir = Vector3.right;

        while (time < playTime && height > 0)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            height -= Time.deltaTime * heightAcc;

            // Ratio swings between 0 and 1 with period 2/7 s, so the image moves only to the
            // right, up to the current height. Example at t 0.1: height 13, sin(0.7π) ≈ 0.81,
            // ratio ≈ 0.9, offset ≈ 11.8.
            var ratio = (Mathf.Sin(7 * time * Mathf.PI) + 1) * 0.5f;
            shakeObj.localPosition = startPosition + Vector3.Lerp(Vector3.zero, shakeDir * height, ratio);
        }

        // Ending at idlePosition means a hit that began mid-shake of an earlier one still returns
        // to rest.
        shakeObj.localPosition = idlePosition;
    }

    IEnumerator WaitingPlayEnd(tk2dSpriteAnimator ani, string aniName)
    {
        // Polls each fixed step until the named clip is no longer playing.
        while (ani.IsPlaying(aniName))
        {
            yield return new WaitForFixedUpdate();
        }

        ani.gameObject.SetActive(false);
    }
    #endregion
}
