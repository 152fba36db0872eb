/*
 * A hit-point bar: setting CurrentHP animates FillAmount from the old HP ratio to the new one over
 * 0.3 seconds. Level shows a numbered sprite for single-digit levels, and Reset sets the maximum,
 * fills the bar and sets current HP with no animation.
 */
using System.Collections;
using UnityEngine;

public class UIHPBar : UIProgressBar
{
    public GameObject objLevel;
    public tk2dSprite imgLevel;

    private LargeFloat maxHP = 1;
    private LargeFloat curHP = 0;

    public LargeFloat CurrentHP
    {
        get { return curHP; }
        set
        {
            // Both ratios are clamped to 0–1, so HP above the maximum or below zero still draws a
            // full or an empty bar.
            float orginAmount = Mathf.Clamp(maxHP.GetRatio(curHP), 0f, 1f);
            float changeAmount = Mathf.Clamp(maxHP.GetRatio(value), 0f, 1f);

            StartCoroutine(HPChangeAni(orginAmount, changeAmount));
            curHP = value;
        }
    }

    public int Level
    {
        set
        {
            // Only levels 1 to 9 have a sprite; any other value, such as 10, hides the level
            // object.
            bool isViewing = (value < 10 && value >= 1);
            objLevel.SetActive(isViewing);
            if (isViewing)
            {
				imgLevel.SetSprite(string.Format("UI_{0}", value));
            }
        }
    }

    public void Reset(LargeFloat maxHP)
    {
        this.maxHP = maxHP;
        this.curHP = maxHP;
        FillAmount = 1f;
    }

    private int aniID = 0;
    private const float ANI_PLAY_SEC = 0.3f;

    IEnumerator HPChangeAni(float startAmount, float endAmount)
    {
        // Each animation takes a fresh id. Older runs see the id change and stop without touching
        // FillAmount, so the latest change wins.
        int myID = ++aniID;
        float sec = 0f;
        while (sec < ANI_PLAY_SEC && myID == aniID)
        {
            yield return new WaitForEndOfFrame();
            sec += Time.deltaTime;
            FillAmount = Mathf.Lerp(startAmount, endAmount, sec / ANI_PLAY_SEC);
        }

        if (myID == aniID)
        {
            FillAmount = endAmount;
        }
    }
}
