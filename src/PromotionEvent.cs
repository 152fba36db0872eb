/*
 * Plays a hero promotion. The hero at its old grade is struck by a light circle, flashes white and
 * reappears at its new grade under a light pillar, then shows its stars and a caption before
 * fading out. Play initializes on first use, records the type and both grades, and starts the
 * timed sequence in PromotionEventStart. Finishing or skipping hides the object and reports to
 * EventMgr through PlayEnd.
 */
using UnityEngine;
using System.Collections;

public class PromotionEvent : EventPopup
{
    public HeroAniCtrl aniHero;
    public tk2dSpriteAnimator aniWhiteHero;
    public tk2dSpriteAnimator aniLightCircle;
    public tk2dSpriteAnimator aniLightPillar;
    public Transform starSet;
    public GameObject objRotateLight;
    public GameObject objWhiteBg;
    public GameObject objText;

    UIOnOffImage[] heroStar;

    HeroGrade startGrade;
    HeroGrade endGrade;
    HeroType heroType;

    public int SortingOrder
    {
        // Stacking from back to front is light circle, hero, white silhouette, then light pillar.
        set
        {
            aniHero.SortingOrder = value + 1;
            aniWhiteHero.Sprite.SortingOrder = value + 3;
            aniLightCircle.Sprite.SortingOrder = value;
            aniLightPillar.Sprite.SortingOrder = value + 4;
        }
    }
    
    protected override void Init()
    {
        // Star images come from the children of starSet in order, so child order decides which
        // star lights first.
        heroStar = new UIOnOffImage[starSet.childCount];

        for (int i = 0; i < heroStar.Length; i++)
        {
            heroStar[i] = starSet.GetChild(i).GetComponent<UIOnOffImage>();
        }
        base.Init();
    }

    public PromotionEvent Play(HeroData data, HeroGrade startGrade)
    {
        if (!isInitialzed)
        {
            Init();
        }
        heroType = data.type;
        this.startGrade = startGrade;
        endGrade = data.grade;

        myObj.SetActive(true);
        StartCoroutine(PromotionEventStart());
        return this;
    }

    void SetHeroStar(HeroGrade grade, int cnt)
    {
        if (cnt <= 0)
        {
            starSet.gameObject.SetActive(false);
        }

        // A star is lit when its index is at most the grade's numeric value, and shown when its
        // index is below cnt. With grade value 1 and cnt 3, stars 0 and 1 are lit, star 2 shows
        // unlit, and the rest stay hidden.
        int starCnt = (int)grade;

        for (int i = 0; i < heroStar.Length; i++)
        {
            heroStar[i].IsOn = (i <= starCnt);
            heroStar[i].gameObject.SetActive(i < cnt);
        }

        starSet.gameObject.SetActive(true);
    }

    void AnimationCompleted(tk2dSpriteAnimator tkAnimator, tk2dSpriteAnimationClip clip)
    {
        tkAnimator.gameObject.SetActive(false);
        // Reacts to finished tk2d clips by name. The circle hands over to the pillar with the hero
        // at its new grade, and the pillar turns on the rotating light.
        switch(clip.name)
        {
            case "PromotionLightCircle" :
                {
                    aniLightPillar.gameObject.SetActive(true);
                    aniHero.Init(heroType, endGrade);
                    aniLightPillar.Play();
                }
                break;
            case "PromotionLightPillar" :
                {
                    objRotateLight.SetActive(true);
                }
                break;
        }

    }

    IEnumerator PromotionEventStart()
    {
        aniHero.Init(heroType, startGrade);
        aniLightCircle.gameObject.SetActive(false);
        aniLightPillar.gameObject.SetActive(false);
        // With cnt zero, every star slot is hidden.
        SetHeroStar(startGrade, 0);
        objRotateLight.gameObject.SetActive(false);
        
        aniWhiteHero.gameObject.SetActive(false);
        objText.SetActive(false);
        
        float fadeInTime = 1f;
        FadeIn(fadeInTime);

        yield return new WaitForSeconds(fadeInTime + 1f);

        aniLightCircle.gameObject.SetActive(true);
        aniLightCircle.Play("PromotionLightCircle");
        yield return new WaitForSeconds(0.75f);

        aniHero.Stop();
        aniHero.gameObject.SetActive(false);
        aniWhiteHero.gameObject.SetActive(true);
        // The white silhouette clip is named from the hero type and starting grade, so a matching
        // clip must exist for each pair.
        aniWhiteHero.Play(string.Format("White{0}{1}", heroType, startGrade));
        yield return new WaitForSeconds(0.25f);
        
        aniLightCircle.gameObject.SetActive(false);
        aniLightPillar.gameObject.SetActive(true);
        aniHero.Init(heroType, endGrade);
        aniWhiteHero.gameObject.SetActive(false);
        Manager<AudioManager>.Instance.Play("fx_promotion");
        aniLightPillar.Play("PromotionLightPillar");
        
        // One frame passes before polling, and the loop then waits until the pillar clip stops.
        yield return null;
        while (aniLightPillar.IsPlaying("PromotionLightPillar"))
        {
            yield return new WaitForFixedUpdate();
        }

        aniLightPillar.gameObject.SetActive(false);
        // Alternating the white background and the white silhouette in 0.25-second steps makes a
        // flash before the new-grade hero appears.
        objWhiteBg.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        
        objWhiteBg.SetActive(false);
        aniWhiteHero.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        
        objWhiteBg.SetActive(true);
        aniWhiteHero.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        
        aniHero.gameObject.SetActive(true);
        objWhiteBg.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        
        objRotateLight.SetActive(true);
        // Reveals four star slots one at a time, each lit according to the new grade.
        for (int i = 1; i <= 4; i++)
        {
            SetHeroStar(endGrade, i);
            yield return new WaitForSeconds(0.25f);
        }

        objText.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        FadeOut(1f);
        // This wait matches the one-second fade-out before the object is hidden.
        yield return new WaitForSeconds(1f);

        myObj.SetActive(false);
		Manager<EventMgr>.Instance.PlayEnd(this);
    }

	public void OnClickSkip()
	{
		// Hiding the object stops the running sequence coroutine, so skipping ends the show at
		// once.
		myObj.SetActive(false);
		Manager<EventMgr>.Instance.PlayEnd(this);
	}

    public override void ChangeLayer(Transform layer, bool isMoveAction = true)
    {
        base.ChangeLayer(layer, isMoveAction);
        if (isMoveAction)
        {
            // One above the target canvas, so the effect renders over it.
            SortingOrder = layer.GetComponent<Canvas>().sortingOrder + 1;
        }
    }
}
