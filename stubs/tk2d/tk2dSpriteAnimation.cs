// Stand-in for the 2D Toolkit animation library and clip. The animation art is missing, so a library (a
// blank placeholder from Resources.Load, or one made in code) answers a blank clip for any name, the same
// clip object each time. A blank clip lasts 0.5 s (6 frames at 12 fps); clips whose name ends in a
// standing or moving state (Idle, Walk, Wait) loop, every other clip plays once.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    static readonly string[] loopingStates = { "Idle", "Walk", "Wait" };
    readonly Dictionary<string, tk2dSpriteAnimationClip> clips = new Dictionary<string, tk2dSpriteAnimationClip>();

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        if (name == null)
            return null;
        tk2dSpriteAnimationClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = new tk2dSpriteAnimationClip();
            clip.name = name;
            clip.frames = new tk2dSpriteAnimationFrame[6];
            for (int i = 0; i < clip.frames.Length; i++)
                clip.frames[i] = new tk2dSpriteAnimationFrame();
            clip.fps = 12f;
            clip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
            foreach (string state in loopingStates)
                if (name.EndsWith(state))
                    clip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
            clips.Add(name, clip);
        }
        return clip;
    }
}
