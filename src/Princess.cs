/*
 * Shows a princess figure with a countdown of the remaining auto-training time read from
 * TrainingData. SetData must run first: it stores the data, hides the object and initializes the
 * animation and speech bubble. Play shows her only if time remains, then runs two coroutines.
 * PlayAni fades the image and bubble in over half a second and then has the bubble talk every five
 * seconds while in the Play state. Timer refreshes the countdown each fixed step until it reaches
 * zero and then calls End, which fades her out only when leaving Play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Princess : MonoBehaviour
{
    #region user values
    public Image imgPrincess;
    public Text txtTime;
    public UISpeechBubble speechBubble;
    public UISpriteAni ani;
    #endregion

    #region properties
    // 보기 편하게 하기 위해 property로 뺐다.
    public System.TimeSpan RemainTime
    {
        set
        {
            // Adds a day count only when at least one day remains; 1 day 2 h 3 min 4 s shows "1d
            // 02:03:04", while 2 h 3 min 4 s shows "02:03:04".
            if (value.Days > 0)
            {
                txtTime.text = string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", value.Days, value.Hours, value.Minutes, value.Seconds);
            }
            else
            {
                txtTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", value.Hours, value.Minutes, value.Seconds);

            }
        }
    }
    #endregion

    #region fields
    #endregion

    #region private variables
    GameObject myObj;

    TrainingData data;

    State state;

    enum State
    {
        Idle,
        Play,
        End,
    }
    #endregion

    #region initialize
    public void SetData(TrainingData data)
    {
        myObj = gameObject;
        state = State.Idle;
        myObj.SetActive(false);
        this.data = data;
        ani.Init(0);
        speechBubble.Init(UISpeechBubble.Mode.Imoticon);
    }
    #endregion

    #region public methods
    public void Play()
    {
        // With no time left, End fades out only if an earlier Play left the state at Play; right
        // after SetData it just marks the state End and the object stays hidden.
        if (data.GetAutoRemainTime() <= System.TimeSpan.Zero)
        {
            End();
            return;
        }

        myObj.SetActive(true);
        state = State.Play;
        ani.Play("Idle", true);
        StartCoroutine(PlayAni());
        StartCoroutine(Timer());
    }

    public void LevelUp()
    {
        ani.Play("LevelUp", false);
    }
    #endregion

    #region private methods
    void End()
    {
        var prevState = state;
        state = State.End;

        // Leaving Play also ends PlayAni's loops, which check the state.
        if (prevState == State.Play)
        {
            // end ani
            StartCoroutine(EndAni());
            return;
        }
    }

    /// <summary>
    /// Uses TimeSpan's default text rather than the RemainTime format.
    /// </summary>
    void UpdateTime()
    {
        // show time
        txtTime.text = data.GetAutoRemainTime().ToString();
    }

    IEnumerator EndAni()
    {
        Color curColor = Color.white;

        var playTime = 1f;
        var time = 0f;

        while (time < playTime)
        {
            curColor.a = Mathf.Lerp(1, 0, time / playTime);
            imgPrincess.color = curColor;
            speechBubble.Alpha = curColor.a;
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        myObj.SetActive(false);
    }

    IEnumerator Timer()
    {
        var remainTime = data.GetAutoRemainTime();

        // The do-while writes the countdown at least once, even when the first read is already
        // zero.
        do
        {
            RemainTime = remainTime;

            yield return new WaitForFixedUpdate();
            remainTime = data.GetAutoRemainTime();
        } while (remainTime > System.TimeSpan.Zero);

        End();
    }

    IEnumerator PlayAni()
    {
        var startAlpha = 0f;
        var endAlpha = 1f;
        var introTime = 0.5f;
        var time = 0f;

        var curColor = Color.white;

        // The intro fade stops early if the state leaves Play.
        while (state == State.Play && time < introTime)
        {
            curColor.a = Mathf.Lerp(startAlpha, endAlpha, time / introTime);
            imgPrincess.color = curColor;
            speechBubble.Alpha = curColor.a;
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        imgPrincess.color = Color.white;
        speechBubble.Alpha = 1;

        // The state is checked only after each five-second wait, so a talk can come up to five
        // seconds before the loop notices End.
        while (state == State.Play)
        {
            speechBubble.Talk();
            yield return new WaitForSeconds(5);
        }
    }
    #endregion
}
