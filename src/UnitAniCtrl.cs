/*
 * Plays a unit's tk2d animation clips by State. Init looks up one clip per state, named unitName
 * followed by the state suffix, then starts Idle. Play returns the clip length in seconds, and any
 * clip with Once wrap mode falls back to Idle when it completes.
 */
using UnityEngine;

public class UnitAniCtrl : MonoBehaviour {

	protected const string ANI_NAME_FORMAT = "{0}{1}";
	/// <summary>
	/// Indexed by State value, so the order must follow the enum. Attack, Damage and Die all use
	/// the "Attack" clip.
	/// </summary>
	private static readonly string[] ani_names = { "Idle", "Walk", "Attack", "Attack", "Attack" };
	public enum State { Idle = 0, Walk, Attack, Damage, Die }

	public tk2dSpriteAnimator animator;
	public tk2dSprite sprite;

	protected State state;
	
	protected string unitName;
	protected bool isInitialized;

	protected tk2dSpriteAnimationClip[] aniClips;

	public virtual int SortIngOrder 
	{
		set { sprite.SortingOrder = value; }
		get { return sprite.SortingOrder; }
	}

	public void Init(string unitName) 
	{
		this.unitName = unitName;

		animator.AnimationCompleted = AnimationCompleted;

		InitAniClip();

		isInitialized = true;

		Idle();
	}

	public virtual void InitAniClip() 
	{
		aniClips = new tk2dSpriteAnimationClip[ani_names.Length];

		for (int i = 0; i < aniClips.Length; i++) 
		{
			string aniName = string.Format(ANI_NAME_FORMAT, unitName, ani_names[i]);
			aniClips[i] = animator.GetClipByName(aniName);
		}
	}

	public virtual float Play(State state) 
	{
		// Returns -1 before Init so callers get no duration.
		if (!isInitialized) return -1;

		this.state = state;

		tk2dSpriteAnimationClip clip = aniClips[(int)state];
		animator.Play(clip);

		// Frames divided by the float fps gives seconds; for example 12 frames at 8 fps gives 1.5.
		return clip.frames.Length / clip.fps;
	}

	public float GetPlayTime(State state) 
	{
		tk2dSpriteAnimationClip clip = aniClips[(int)state];
		return clip.frames.Length / clip.fps;
	}


	public void Idle() 
	{
		Play(State.Idle);
	}
	
	public float Attack() 
	{
		return Play(State.Attack);
	}
	
	public void Walk() 
	{
        Play(State.Walk);
	}

	public float Damage() 
	{
		return Play(State.Damage);
	}

	private void AnimationCompleted(tk2dSpriteAnimator tkAnimator, tk2dSpriteAnimationClip clip) 
	{
		if( clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
			Idle();
	}
}
