/*
 * Plays the reborn scene. Four hero copies walk in, the selena animator attacks, the heroes are
 * reborn under a growing light, and the RebornResult popup opens. PreLoad clones the heroes one
 * per fixed-update step and only then runs Init. A Play call that arrives earlier stores its data
 * and is replayed when loading finishes.
 */
using UnityEngine;
using System.Collections;

public class RebornEvent : EventPopup
{
    public GameObject heroSample;
    public tk2dSpriteAnimator selena;
    public GameObject bgLight;
    public ScrollStar scrollSky;
    public tk2dSlicedSprite spriteLastLight;
    public Transform heroSet;
    
    /// <summary>
    /// Final local positions for the heroes. The length of this array sets how many heroes are
    /// cloned.
    /// </summary>
    readonly Vector3[] endPos = new Vector3[4]
    {
        Vector3.zero,
        new Vector3(-76f, 0f, 0f),
        new Vector3(-162f, 0f, 0f),
        new Vector3(-243f, 0f, 0f)
    };

    HeroAniCtrl[] hero;
    Vector3[] startPos;
    bool isLoadComplete = false;

    bool isPlay;
    HeroData[] tmpData;
    
    public void PreLoad()
    {
        // Runs on the GameMgr instance, because Unity starts coroutines only on active objects and
        // this one may be inactive.
        Manager<GameMgr>.Instance.StartCoroutine(LoadHeroObj());
    }
    
    protected override void Init()
    {
        startPos = new Vector3[endPos.Length];

        Vector3 firstStart = new Vector3(-490f, 0f, 0f);

        for (int i = 0; i < startPos.Length; i++)
		{
            // Each start is its end shifted 490 to the left, so every hero walks the same
            // distance. For example, slot 2 goes from -652 to -162.
            startPos[i] = endPos[i] + firstStart;
		}
        
        base.Init();
    }

    IEnumerator LoadHeroObj()
    {
        yield return null;

        hero = new HeroAniCtrl[endPos.Length];

        for(int i = 0; i < hero.Length; i++)
        {
            Transform obj = Instantiate(heroSample).transform;
            obj.SetParent(heroSet);
            hero[i] = obj.GetComponent<HeroAniCtrl>();
            yield return new WaitForFixedUpdate();

        }

        // Init runs after cloning, so the base fade also collects any graphics and sprites of the
        // cloned heroes.
        Init();
        isLoadComplete = true;

        if(isPlay)
        {
            Play(tmpData);
        }
            
    }
    
    public void Play(HeroData[] heroData)
    {
        if(!isLoadComplete)
        {
            tmpData = heroData;
            isPlay = true;
            return;
        }

        myObj.SetActive(true);

        scrollSky.enabled = false;
        bgLight.SetActive(false);
        spriteLastLight.gameObject.SetActive(false);
        selena.Play("SelenaIdle");

        // Heroes stay hidden until RebornAction places them after a one-second delay.
        for (int i = 0; i < hero.Length; i++)
        {
            hero[i].gameObject.SetActive(false);
        }

        FadeIn(1f);
     
        StartCoroutine(RebornAction(heroData));
    }


    /// <summary>
    /// Overridden so the scene stays in place under its current parent.
    /// </summary>
    public override void ChangeLayer(Transform layer, bool isMoveAction = true)
    {
        //Do nothing
    }

    IEnumerator RebornAction(HeroData[] heroData)
    {
        yield return new WaitForSeconds(1f);

        scrollSky.Play();

        for (int i = 0; i < hero.Length; i++)
        {
            // heroData is indexed by hero slot, so it needs at least as many entries as there are
            // heroes.
            hero[i].Init(heroData[i]);
            hero[i].Walk();
            hero[i].transform.localPosition = startPos[i];
            hero[i].gameObject.SetActive(true);

        }

        float walkTime = 2f;
        float time = 0f;
        while (time < walkTime)
        {
            for (int i = 0; i < hero.Length; i++)
            {
                // All heroes share one ratio, so they arrive together after two seconds.
                hero[i].transform.localPosition = Vector3.Lerp(startPos[i], endPos[i], time / walkTime);
            }
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        for (int i = 0; i < hero.Length; i++)
        {
            hero[i].transform.localPosition = endPos[i];
            hero[i].Idle();
        }

        selena.Play("SelenaAttack");
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < hero.Length; i++)
        {
            hero[i].Reborn();
        }
        bgLight.SetActive(true);

        Color startColor = new Color(1f, 1f, 1f, 0f);
        Color endColor = Color.white;
        spriteLastLight.gameObject.SetActive(true);
        time = 0f;
        // The final light fades in from transparent white over two seconds.
        while(time < 2f)
        {
            spriteLastLight.color = Color.Lerp(startColor, endColor, time / 2f);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        spriteLastLight.color = endColor;
        FadeOut(0.5f);
        // The lights are removed 0.3 seconds into the 0.5-second fade-out, and the result popup
        // follows.
        yield return new WaitForSeconds(0.3f);

        bgLight.SetActive(false);
        spriteLastLight.gameObject.SetActive(false);

        Manager<PopupMgr>.Instance.Pop(PopupType.RebornResult);
    }
   

}
