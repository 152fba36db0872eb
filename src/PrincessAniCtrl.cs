/*
 * Plays a princess's tk2d clips chosen by state, with a speech bubble and left/right facing done
 * by flipping the x scale. Init must run before Play: it looks up one clip per State value by the
 * princess name plus the state name (index 2 and Wow give "Princess2Wow"), registers the
 * completion callback and starts Idle. Clips that play once return to Idle when they finish.
 */
using UnityEngine;
public class PrincessAniCtrl : MonoBehaviour
{
    public enum State
    {
        Idle,
        Wow,
    }

    #region user values
    public tk2dSpriteAnimator ani;
    public UISpeechBubble bubble;
    #endregion

    #region properties
    public int SortingOrder
    {
        get
        {
            return ani.Sprite.SortingOrder;
        }

        set
        {
            ani.Sprite.SortingOrder = value;
        }
    }
    #endregion

    #region fields
    #endregion

    #region private variables
    string princessName;
    tk2dSpriteAnimationClip[] clips;
    #endregion

    #region initialize
    public void Init(int index)
    {
        princessName = string.Format("Princess{0}", index);

        // The clip array is indexed by the enum's integer value in Play; this matches the loop
        // position because Idle and Wow are 0 and 1.
        var stateValues = System.Enum.GetValues(typeof(State)) as State[];
        clips = new tk2dSpriteAnimationClip[stateValues.Length];

        ani.AnimationCompleted = AnimationCompleted;
        bubble.Init(UISpeechBubble.Mode.Imoticon);

        for (int a = 0; a < stateValues.Length; ++a)
        {
            clips[a] = ani.GetClipByName(string.Format("{0}{1}", princessName, stateValues[a].ToString()));
        }

        Play(State.Idle);
    }
    #endregion

    #region public methods
    public void Talk(string str)
    {
        bubble.Talk(str);
    }

    public void Heart()
    {
        bubble.Init(UISpeechBubble.Mode.Imoticon);
        bubble.Talk();
    }

    public void Play(State state)
    {
        ani.Play(clips[(int)state]);
    }

    /// <summary>
    /// None and Down leave facing alone. Positive x scale counts as facing left, so Left with
    /// positive x or Right with negative x returns early; otherwise x is negated.
    /// </summary>
    public void SetLookDIr(Direction dir)
    {
        if (dir == Direction.None || dir == Direction.Down)
        {
            return;
        }

        var scale = ani.transform.localScale;

        if (dir == Direction.Left && scale.x > 0 ||
            dir == Direction.Right && scale.x < 0)
        {
            return;
        }

        scale.x *= -1;
        ani.transform.localScale = scale;
    }
    #endregion

    #region private methods
    void AnimationCompleted(tk2dSpriteAnimator tkAnimator, tk2dSpriteAnimationClip clip)
    {
        // A null clip or a play-once clip falls back to Idle; looping clips keep playing.
        if (clip == null || clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
        {
            Play(State.Idle);
        }
    }
    #endregion
}
