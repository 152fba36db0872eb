// Stand-in for the 2D Toolkit sprite animator: plays a clip from its library in game time (LateUpdate steps
// it by Time.deltaTime). A clip that plays once stops after frames/fps seconds and then calls
// AnimationCompleted; a looping clip never completes. Playing the clip that is already playing goes on
// without restarting it.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    [SerializeField] tk2dSpriteAnimation library;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip currentClip;
    float clipTime;
    bool playing;
    tk2dBaseSprite sprite;

    public tk2dSpriteAnimation Library { get { return library; } set { library = value; } }

    public tk2dBaseSprite Sprite
    {
        get
        {
            if (sprite == null)
                sprite = GetComponent<tk2dBaseSprite>();
            return sprite;
        }
    }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        return library == null ? null : library.GetClipByName(name);
    }

    public bool IsPlaying(string name)
    {
        return playing && currentClip != null && currentClip.name == name;
    }

    // With no clip played yet, the library's default clip (blank, named "") plays.
    public void Play()
    {
        Play(currentClip != null ? currentClip : GetClipByName(""));
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = GetClipByName(name);
        if (clip == null)
        {
            Debug.LogWarning("Unable to find clip named '" + name + "'");
            return;
        }
        Play(clip);
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        if (clip == null || (playing && clip == currentClip))
            return;
        currentClip = clip;
        clipTime = 0f;
        playing = true;
    }

    public void Stop()
    {
        playing = false;
    }

    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }

    protected virtual void UpdateAnimation(float deltaTime)
    {
        if (!playing || currentClip == null)
            return;
        clipTime += deltaTime;
        if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop || currentClip.fps <= 0f)
            return;
        if (clipTime >= currentClip.frames.Length / currentClip.fps)
        {
            playing = false;
            if (AnimationCompleted != null)
                AnimationCompleted(this, currentClip);
        }
    }
}
