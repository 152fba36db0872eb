/*
 * Plays the capture scene and the escape notice, then reports back to EventMgr through PlayEnd. In
 * the capture scene, the pirate walks to the monster, attacks, walks back with the monster
 * following, the monster slides off to the left, and a result banner shows. PlayCatch and
 * PlayEscape both run Init lazily; Init caches transforms, hooks the pirate animator's completion
 * callback and prepares the popup. The capture path is a coroutine that waits on the monster's
 * damage time and the popup's returned length. The escape path hands control to the popup, whose
 * finish callback unlocks the runaway achievement and ends the event.
 */
using UnityEngine;

public class CatchEvent : EventPopup
{
    private const string PIRATE_ATK = "PirateAttack";
    private const string PIRATE_WALK = "PirateWalk";
    private const string PIRATE_IDLE = "PirateIdle";

    public tk2dSpriteAnimator aniPirate;
    public MonsterAniCtrl aniMon;
    public CatchEventPopup pop;

    private tk2dSprite spritePirate;
    private Transform transPirate;
    private Transform transMon;

    /// <summary>
    /// Index 0 is each actor's start or home position and index 1 its destination. The monster's
    /// index 1 lies off to the left.
    /// </summary>
    private readonly Vector3[] piratePos = {new Vector3(-410f, -80f, 0f), new Vector3(90f, -80f, 0f)};
    private readonly Vector3[] monPos = { new Vector3(180f, -80f, 0f), new Vector3(-500f, -80f, 0f) };

    public int SortingOrder
    {
        set
        {
            // The pirate sorts one step above the monster so it is drawn over it while they
            // overlap.
            spritePirate.SortingOrder = value + 2;
            aniMon.SortIngOrder = value + 1;
        }
    }

    protected override void Init()
    {
		base.Init();

		spritePirate = aniPirate.GetComponent<tk2dSprite>();
		transPirate = aniPirate.transform;
		transMon = aniMon.transform;

        aniMon.InitObj();
        myObj.SetActive(false);

		aniPirate.AnimationCompleted = AnimationCompleted;
        pop.Init();
    }

    void AnimationCompleted(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip)
    {
        // Only one-shot clips, such as the attack, reach this branch; the animator then goes back
        // to the idle clip.
        if(clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
        {
            anim.Play(PIRATE_IDLE);
        }
    }

    public void PlayCatch(string monName)
    {
        if(!isInitialzed)
        {
            Init();
        }

        // Stops any earlier run so a new catch restarts the sequence instead of running two copies
        // at once.
        StopAllCoroutines();
        transMon.localPosition = monPos[0];
        aniMon.Init(monName);
        myObj.SetActive(true);
        StartCoroutine(CatchAction());
    }

    public void PlayEscape()
    {
        if(!isInitialzed)
        {
            Init();
        }

        myObj.SetActive(false);
        // Banner index 1 is the escape notice; the capture path uses index 0. The event ends from
        // the popup's callback rather than here.
        pop.Play(1, EscapePlayEnd);
    }

    private void EscapePlayEnd()
    {
        // 도망 업적
        Manager<AchieveMgr>.Instance.UnlockAchievement(AchievementKey.FIRST_RUNAWAY);
        Manager<EventMgr>.Instance.PlayEnd(this);
    }

    System.Collections.IEnumerator CatchAction()
    {
        transPirate.gameObject.SetActive(false);
        transMon.gameObject.SetActive(false);
        transPirate.localPosition = piratePos[0];
        transMon.localPosition = monPos[0];
        
        Vector3 monStartScale = transMon.localScale;

        transPirate.localScale = Vector3.one;

        // Forces the monster's x scale negative, whatever the last run left, so it starts facing a
        // fixed way. It is flipped back after the hit.
        if (monStartScale.x > 0)
        {
            monStartScale.x *= -1;
            transMon.localScale = monStartScale;
        }

        aniMon.Idle();
        aniPirate.Play(PIRATE_WALK);
        transMon.gameObject.SetActive(true);
        FadeIn(1f);

        yield return new WaitForSeconds(1f);
        transPirate.gameObject.SetActive(true);

        float time = 0;
        float moveTime = 1.5f;
        aniPirate.Play(PIRATE_WALK);

        while (time < moveTime)
        {
            transPirate.localPosition = Vector3.Lerp(piratePos[0], piratePos[1], time / moveTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        transPirate.localPosition = piratePos[1];

        aniPirate.Play(PIRATE_ATK);
        yield return new WaitForSeconds(0.8f);

        // Waits for however long the monster's damage reaction takes, as returned by Damage.
        yield return new WaitForSeconds(aniMon.Damage());

        transPirate.localScale = new Vector3(-1, 1, 1);
        yield return new WaitForEndOfFrame();
        monStartScale.x *= -1;
        transMon.localScale = monStartScale;

        yield return new WaitForSeconds(1);

        time = 0;
        // Fixed offset from the pirate's stop point to the monster's start, (180,-80) minus
        // (90,-80) = (90,0). The monster keeps that gap while it follows the pirate back.
        Vector3 distance = monPos[0] - piratePos[1];

        Debug.LogWarningFormat("Distance : {0}", distance);
        aniPirate.Play(PIRATE_WALK);

        while (time < moveTime)
        {
			transPirate.localPosition = Vector3.Lerp(piratePos[1], piratePos[0], time / moveTime);
			transMon.localPosition = transPirate.localPosition + distance;
			yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        transPirate.localPosition = piratePos[0];

        // The monster slides from its trailing spot, (-410,-80) + (90,0) = (-320,-80), to
        // (-500,-80) in 0.2 seconds.
        Vector3 startPos = transPirate.localPosition + distance;
        Vector3 endPos = monPos[1];

        time = 0;
        moveTime = 0.2f;
        aniPirate.Play(PIRATE_WALK);

        while(time < moveTime)
        {
            transMon.localPosition = Vector3.Lerp(startPos, endPos, time / moveTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        transMon.localPosition = endPos;
        yield return new WaitForEndOfFrame();

        // Play returns the popup's fixed total length, so the coroutine waits that long instead of
        // using a callback.
        yield return new WaitForSeconds(pop.Play(0));

        float fadeOutTime = 0.5f;
        FadeOut(fadeOutTime);
        yield return new WaitForSeconds(fadeOutTime);

        myObj.SetActive(false);
        Manager<EventMgr>.Instance.PlayEnd(this);
    }

    public void OnClickSkip()
    {
        // Skipping hides the scene and reports the end at once, without waiting for the sequence
        // or the banner.
        myObj.SetActive(false);
        Manager<EventMgr>.Instance.PlayEnd(this);
    }

    public override void ChangeLayer(Transform layer, bool isMoveAction = true)
    {
        base.ChangeLayer(layer, isMoveAction);

        if(isMoveAction)
        {
            // Sorts the sprites just above the canvas of the layer the event was moved into, so
            // they draw over that layer's UI.
            SortingOrder = layer.GetComponent<Canvas>().sortingOrder + 1;
        }
    }
}
