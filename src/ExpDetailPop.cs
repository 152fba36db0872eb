/*
 * Pops a panel of experience numbers that fades in, holds, then fades out by lerping a set of
 * graphics between their authored colors and fully transparent copies. Init must run first: it
 * caches both color sets and hides the panel. Show on a fully shown panel hides it instead, so it
 * acts as a toggle. Otherwise it starts ShowAni, which tags itself with a counter so only the
 * newest run waits out the hold and fades the panel out. Hide deactivates the object, which also
 * stops any running ShowAni.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ExpDetailPop : MonoBehaviour
{
    #region user values
    public MaskableGraphic[] graphicObjs;
    public Text txtOnetimeExp;
    public Text txtCurrentExp;
    public Text txtMaxExp;

    public float secShow = 0.5f;
    public float secDuration = 5f;
    public float secHide = 0.5f;
    #endregion

    #region properties
    public LargeFloat OnetimeEXP
    {
        set
        {
            txtOnetimeExp.text = string.Format("+{0}", value.ToString());
        }
    }

    public LargeFloat CurrentEXP
    {
        set
        {
            txtCurrentExp.text = value.ToString();
        }
    }

    public LargeFloat MaxEXP
    {
        set
        {
            txtMaxExp.text = value.ToString();
        }
    }
    #endregion

    #region fields
    #endregion

    #region private variables
    /// <summary>
    /// Run counter kept in 0..9; each ShowAni remembers its value and drops its hold and fade-out
    /// once a later run changes it.
    /// </summary>
    int cnt;
    bool isActive;
    TrainingListItem target;

    GameObject myObj;

    Color[] showColor;
    Color[] hideColor;
    #endregion

    #region public methods
    public void Init()
    {
        myObj = gameObject;

        // color 캐싱
        showColor = new Color[graphicObjs.Length];
        hideColor = new Color[graphicObjs.Length];

        for (int a = 0; a < showColor.Length; ++a)
        {
            showColor[a] = graphicObjs[a].color;
            hideColor[a] = graphicObjs[a].color;
            // Same RGB with alpha zero, so fades change only transparency.
            hideColor[a].a = 0;
        }

        Hide();
    }

    public void Show()
    {
        if (isActive)
        {
            Hide();
            return;
        }

        myObj.SetActive(true);
        StartCoroutine(ShowAni());
    }

    public void Hide()
    {
        isActive = false;
        SetColor(hideColor);
        myObj.SetActive(false);
    }
    #endregion

    #region private methods
    IEnumerator ShowAni()
    {
        cnt++;
        cnt %= 10;
        var myId = cnt;

        var time = 0f;

        // Fade-in ends early if another run has already finished fading in and set isActive.
        while (!isActive && time < secShow)
        {
            SetColor(hideColor, showColor, time / secShow);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        SetColor(showColor);
        // When another run already finished the fade-in, this run holds for the full secDuration.
        // Otherwise the overshoot past secShow is taken off the hold; e.g. secShow 0.5 and a loop
        // ending at 0.52 leave 0.02, so the wait is 4.98 s.
        if (isActive)
        {
            time = 0;
        }
        else
        {
            time -= secShow;
        }

        isActive = true;

        if (myId == cnt)
        {
            yield return new WaitForSeconds(secDuration - time);
        }

        // hide
        time = 0;

        while (myId == cnt && time < secHide)
        {
            SetColor(showColor, hideColor, time / secHide);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        // Only the newest run hides the panel, so an older run cannot cut a newer one short.
        if (myId == cnt)
        {
            Hide();
        }
    }

    /// <summary>
    /// Both arrays need at least graphicObjs.Length entries; Init sizes them that way.
    /// </summary>
    void SetColor(Color[] startColor, Color[] endColor, float ratio)
    {
        for (int a = 0; a < graphicObjs.Length; ++a)
        {
            graphicObjs[a].color = Color.Lerp(startColor[a], endColor[a], ratio);
        }
    }

    void SetColor(Color[] color)
    {
        for (int a = 0; a < graphicObjs.Length; ++a)
        {
            graphicObjs[a].color = color[a];
        }
    }
    #endregion
}
