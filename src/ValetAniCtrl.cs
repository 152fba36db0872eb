/*
 * Wraps a tk2d sprite animator and speech bubble for the valet character, adding the "Valet"
 * prefix to clip names. Facing is set by flipping the sign of the x scale.
 */
using UnityEngine;

public class ValetAniCtrl : MonoBehaviour
{
    const string valetName = "Valet";

    public tk2dSpriteAnimator ani;
    public UISpeechBubble bubble;

    tk2dSpriteAnimationClip[] clips;


    public int SortingOrder
    {
        get { return ani.Sprite.SortingOrder; }
        set { ani.Sprite.SortingOrder = value; }
    }

    public void Init()
    {
        bubble.Init(UISpeechBubble.Mode.Txt);
    }
    public void Play(string aniName)
    {
        ani.Play(valetName + aniName);
    }

    public void SetLookDIr(Direction dir)
    {
        if (dir == Direction.None || dir == Direction.Down)
            return;

        Vector3 scale = ani.transform.localScale;

        // Left means positive x scale and right means negative; a call that already matches is
        // ignored.
        if( dir == Direction.Left && scale.x > 0 || dir == Direction.Right && scale.x < 0 )
            return;

        scale.x *= -1;
        ani.transform.localScale = scale;
    }

    public void Stop()
    {
        ani.Stop();
    }

    public void Talk(string str)
    {
        bubble.Talk(str);
    }
    public void Heart()
    {
        // Switches the bubble to emoticon mode, and it stays there until Init sets text mode
        // again.
        bubble.Init(UISpeechBubble.Mode.Imoticon);
        bubble.Talk();
    }
}
