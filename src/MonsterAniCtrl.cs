/*
 * Drives the sprite animation of one monster: a body animator plus foreground, background and
 * hit-effect animators that are layered by sorting order. InitObj caches components once, and Init
 * then loads the monster's clip library by name and fills one clip slot per State value before
 * playing Idle. Play switches the body clip, shows or hides each effect layer, and returns the
 * clip's length in seconds so callers can wait on it. Shake, fade and shrink effects run as
 * coroutines that move the transform, color and scale. Die clears isInitialized, which blocks Play
 * until the next Init.
 */
using UnityEngine;
using System.Collections;

public class MonsterAniCtrl : MonoBehaviour {

    /// <summary>
    /// Shared by every monster, so all instances draw their libraries from one cache.
    /// </summary>
    public static ResourceLibrary<tk2dSpriteAnimation> aniLibrary = new ResourceLibrary<tk2dSpriteAnimation>(5, "Img/Tk2dAni");

    /// <summary>
    /// The order matters, because each value indexes the clip arrays and its ToString is appended
    /// to the unit name to find the clip; Length is only the slot count.
    /// </summary>
    public enum State
    {
        Idle = 0,
        Intro,
        Attack,
        Damage,
        Die,
        Length,
    };

    private const int FX_FG_INDEX = 0;
    private const int FX_BG_INDEX = 1;

    public tk2dSpriteAnimator animator;
    public tk2dSprite sprite;

    public tk2dSpriteAnimator fxAnimator;
    public tk2dSpriteAnimator fxBgAnimator;
    public tk2dSpriteAnimator dmgAnimator; // 피격 이펙트

    private GameObject[] fxObjs;

    private tk2dSpriteAnimationClip[] aniClips;
    private tk2dSpriteAnimationClip[] aniFxClips;
    private tk2dSpriteAnimationClip[] aniFxBgClips;

    private tk2dSprite fxSprite;
    private tk2dSprite fxBgSprite;
    private tk2dSprite dmgSprite;

    private const string ANI_LIBRARY_FORMAT = "Mon{0}Ani";
    private const string ANI_NAME_FORMAT = "{0}{1}";
    private const string ANI_BG_NAME_FORMAT = "{0}Bg";
    private const string ANI_FX_NAME_FORMAT = "{0}Fx";
    private const float DIE_PLAY_TIME = 1f; // 죽을 때 작아지는 시간.

    private string unitName;
    private bool isInitialized;


    private const float INTRO_PLAY_TIME = 1f; // 몬스터 소환 시 페이드 인 시간

    private Transform myTrans;
    private Vector3 idlePosition;

    private float height;

    /// <summary>
    /// The setter stacks the four layers upward from value - 1. For example, 10 gives the
    /// background 9, the body 10, the front effect 11 and the hit effect 12, so the getter returns
    /// the value that was set. InitObj must run first.
    /// </summary>
    public int SortIngOrder
    {
        get { return sprite.SortingOrder; }
        set 
        {
            int order = value - 1;
            fxBgSprite.SortingOrder = order++;
            sprite.SortingOrder = order++;
            fxSprite.SortingOrder = order++;
            dmgSprite.SortingOrder = order++;
        }
    }

    public float Height
    {
        get { return height; }
    }

    public Vector3 initScale = Vector3.one;

    /// <summary>
    /// Runs at most once per instance, because Init only calls it while myTrans is null; it caches
    /// the resting position that the shake returns to.
    /// </summary>
    public void InitObj()
    {
        this.myTrans = transform;
        myTrans.localScale = initScale;
        this.idlePosition = myTrans.localPosition;

        // Only the body animator reports completion, so only body clips send the monster back to
        // Idle.
        animator.AnimationCompleted = AnimationCompleted;

        fxSprite = fxAnimator.GetComponent<tk2dSprite>();
        fxBgSprite = fxBgAnimator.GetComponent<tk2dSprite>();
        dmgSprite = dmgAnimator.GetComponent<tk2dSprite>();

        fxObjs = new GameObject[2];
        fxObjs[FX_BG_INDEX] = fxBgSprite.gameObject;
        fxObjs[FX_FG_INDEX] = fxSprite.gameObject;

    }

    /// <summary>
    /// Restores initScale because DieAni leaves a pooled monster at 80% size.
    /// </summary>
    public void Init(string unitName)
    {
        this.unitName = unitName;

        if(this.myTrans == null)
        {
            InitObj();
        }

        myTrans.localScale = initScale;
        InitAniClip();
        isInitialized = true;

        Idle();
    }

    /// <summary>
    /// Needed after any move, since DamageShake ends by snapping to idlePosition rather than to
    /// where it started.
    /// </summary>
    public void UpdateIdlePosition()
    {
        idlePosition = myTrans.localPosition;
    }

    /// <summary>
    /// For unit "Bat", State.Attack looks up "BatAttack" in library "MonBatAni", with effects
    /// "BatAttackFx" and "BatAttackBg"; a null slot means that state has no such clip.
    /// </summary>
    private void InitAniClip()
    {
        aniClips = new tk2dSpriteAnimationClip[(int)State.Length];
        aniFxClips = new tk2dSpriteAnimationClip[aniClips.Length];
        aniFxBgClips = new tk2dSpriteAnimationClip[aniClips.Length];

        animator.Library = aniLibrary.GetItem(string.Format(ANI_LIBRARY_FORMAT, unitName));

        fxAnimator.Library = animator.Library;
        fxBgAnimator.Library = animator.Library;

        // Undoes the zero alpha that the death fade leaves on a reused monster.
        sprite.color = Color.white;

        for (int i=0; i<aniClips.Length; i++)
        {
            State state = (State)i;
            string aniName = string.Format(ANI_NAME_FORMAT, unitName, state.ToString());
            aniClips[i] = animator.GetClipByName(aniName);

            string fxBgName = string.Format(ANI_BG_NAME_FORMAT, aniName);
            aniFxBgClips[i] = fxBgAnimator.GetClipByName(fxBgName);
            aniFxClips[i] = fxAnimator.GetClipByName(string.Format(ANI_FX_NAME_FORMAT, aniName));
        }

        // Measured from whatever frame the sprite shows right after the library is set;
        // MonsterCtrl uses it to place damage text.
        this.height = sprite.GetBounds().size.y;
    }

    /// <summary>
    /// Each effect layer's object is active only while the requested state has a clip for that
    /// layer.
    /// </summary>
    private float Play(State state)
    {
        // Returns -1 before Init and after Die, so a caller that waits on the result gets a negative
        // time.
        if(!isInitialized)
        {
            return -1f;
        }
        sprite.color = Color.white;

        int index = (int)state;

        tk2dSpriteAnimationClip clip = aniClips[index];
        animator.Play(clip);
        bool isActive = aniFxClips[index] != null;
        fxAnimator.gameObject.SetActive(isActive);
        if(isActive)
        {
            fxAnimator.Stop();
            fxAnimator.Play(aniFxClips[index]);
        }

        isActive = aniFxBgClips[index] != null;
        fxBgAnimator.gameObject.SetActive(isActive);
        if (isActive)
        {
            fxBgAnimator.Stop();
            fxBgAnimator.Play(aniFxBgClips[index]);
        }

        // 전체 프레임 / 초당 프레임 = 초
        return clip == null ? 0f : (clip.frames.Length / clip.fps);
    }

    public void Idle()
    {
        Play(State.Idle);
    }

    public float Attack()
    {
        return Play(State.Attack);
    }

    /// <summary>
    /// A missing damage clip is only logged, and the shake, hit effect and Play still run.
    /// </summary>
    public float Damage()
    {
        tk2dSpriteAnimationClip clip = aniClips[(int)State.Damage];
        if(clip == null)
        {
            Debug.LogError(unitName + "Damage");
        }

        StartCoroutine(DamageShake());
        dmgSprite.gameObject.SetActive(true);
        dmgAnimator.Play("Damage");

        return Play(State.Damage);
    }

    /// <summary>
    /// Plays the damage clip alone, without the shake, the hit effect or the returned duration.
    /// </summary>
    public void PriateDamage()
    {
        Play(State.Damage);
    }

    /// <summary>
    /// The offset swings along +x between zero and height, following sin(7πt), which is one swing
    /// every 2/7 s. Height starts at 30 and falls by 70 per second, so it reaches zero at about
    /// 0.43 s, which ends the loop before the 0.5 s limit.
    /// </summary>
    IEnumerator DamageShake()
    {
        float playTime = 0.5f;
        float time = 0f;
        float height = 30f;
        float heightAcc = 70f;

        Vector3 startPosition = myTrans.localPosition;
        Vector3 shakeDir = Vector3.right;

        while (time < playTime && height > 0f)
        {
            yield return new WaitForEndOfFrame();

            time += Time.deltaTime;
            height -= Time.deltaTime * heightAcc;
            float ratio = (Mathf.Sin(7f * time * Mathf.PI) + 1f) * 0.5f;
            myTrans.localPosition = startPosition + Vector3.Lerp(Vector3.zero, shakeDir * height, ratio);
        }

        myTrans.localPosition = idlePosition;
    }

    /// <summary>
    /// Shrinks to 80% over DIE_PLAY_TIME. Vector3.Lerp clamps ratios past 1, and the last line sets
    /// the exact final scale.
    /// </summary>
    IEnumerator DieAni()
    {
        float playTime = DIE_PLAY_TIME;
        float time = 0f;

        Vector3 startScale = myTrans.localScale;
        Vector3 endScale = startScale * 0.8f;

        while (time < playTime)
        {
            yield return new WaitForEndOfFrame();

            time += Time.deltaTime;

            float ratio = time / playTime;
            myTrans.localScale = Vector3.Lerp(startScale, endScale, ratio);
        }
        myTrans.localScale = endScale;

    }

    // 죽는 애니메이션 
    public float Die()
    {        
        // No clip plays again until the next Init, so a hit's clip ending now cannot bring back Idle.
        isInitialized = false;
        fxAnimator.gameObject.SetActive(false);
        fxBgAnimator.gameObject.SetActive(false);
        // 몬스터 투명도 이용해서 천천히 투명 -> 몬스터 크기 변하며 사라짐
        StartCoroutine(AlphaAni(1f, 0f, DIE_PLAY_TIME));
        StartCoroutine(DieAni());
        return DIE_PLAY_TIME;
    }

    /// <summary>
    /// The effect layers stay hidden until the fade's Idle call runs Play, which shows them again
    /// if the Idle state has effect clips.
    /// </summary>
    public float Intro()
    {
        fxAnimator.gameObject.SetActive(false);
        fxBgAnimator.gameObject.SetActive(false);
        StartCoroutine(AlphaAni(0f, 1f, INTRO_PLAY_TIME, Idle));
        return INTRO_PLAY_TIME;
    }

    /// <summary>
    /// Sets the start alpha before the first wait so no frame shows the old alpha; Color.Lerp
    /// clamps time / playTime at 1, and endFunc runs only after the final color is set.
    /// </summary>
    IEnumerator AlphaAni(float start, float end, float playTime, System.Action endFunc = null)
    {
        float time = 0f;
        Color startColor = new Color(1f, 1f, 1f, start);
        Color endColor = new Color(1f, 1f, 1f, end);
        sprite.color = startColor;
        while (time < playTime)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            sprite.color = Color.Lerp(startColor, endColor, time / playTime);
        }

        sprite.color = endColor;

        if(endFunc != null)
        {
            endFunc();
        }

    }

    /// <summary>
    /// Looping clips never complete, so only one-shot clips such as an attack return the body to
    /// Idle.
    /// </summary>
    private void AnimationCompleted(tk2dSpriteAnimator tkAnimator, tk2dSpriteAnimationClip clip)
    {
        if(clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
        {
            Idle();
        }
    }
}
