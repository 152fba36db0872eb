/*
 * Plays one pooled skill effect made of a background and a foreground tk2d animator running the
 * same-named clip. Init caches both sprites, hooks the foreground's completion and hides the
 * object. Play shows the effect at a position and starts the clip. When the foreground clip
 * completes, the object hides and returnFunc hands it back.
 */
using UnityEngine;

public class SkillFx : MonoBehaviour {
    public tk2dSpriteAnimator bgAni;
    public tk2dSpriteAnimator fgAni;

    private tk2dBaseSprite[]    sprite;
    private bool                isPlaying;
    private System.Action<SkillFx> returnFunc;
    private Transform           myTrans;
    private GameObject          myObj;

    /// <summary>
    /// The background is kept two orders below the foreground so it draws behind it; the getter
    /// reads the foreground.
    /// </summary>
    public int SortingOrder {
        get {
            return sprite[1].SortingOrder;
        }
        set {
            sprite[1].SortingOrder = value;
            sprite[0].SortingOrder = value - 2;
        }
    }

    public SkillFx Init(System.Action<SkillFx> returnFunc) {
        myTrans = transform;
        myObj = gameObject;

        sprite = new tk2dBaseSprite[2];
        sprite[0] = bgAni.Sprite;
        sprite[1] = fgAni.Sprite;

        fgAni.AnimationCompleted = AnimationCompleted;
        SetReturnFunc(returnFunc);

        myObj.SetActive(false);

        return this;
    }

    public void Play(Vector3 position, string clipName) {
        myObj.SetActive(true);
        myTrans.localPosition = position;

        // A clip that is still running on the foreground is stopped before the new one starts.
        if (isPlaying) {
            fgAni.Stop();
        }
        isPlaying = true;

        fgAni.Play(clipName);
        bgAni.Play(clipName);
    }

    public void SetReturnFunc(System.Action<SkillFx> returnFunc) {
        this.returnFunc = returnFunc;
    }

    private void AnimationCompleted(tk2dSpriteAnimator tkAnimator, tk2dSpriteAnimationClip clip) {
        isPlaying = false;
        myObj.SetActive(false);
        // Called on every completion, so returnFunc must be set before any Play.
        returnFunc(this);
    }
}
