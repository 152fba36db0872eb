/*
 * Shows a boss countdown as seconds and hundredths, stored in UserData.record.bossTime through
 * RemainTime, and fades all child graphics in and out. Awake records each graphic's colour as its
 * shown colour and a transparent copy as its hidden colour, then hides the object. StartTimer
 * resets the time, shows the object, fades it in, and after a delay counts down by wall-clock
 * time. When the time falls below zero it shows zero and calls onFinished, which by default fades
 * the timer out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIBossTimer : MonoBehaviour
{
    private const string str_time_seperator = ":";
    private const float fade_in_sec = 0.5f;
    private const float fade_out_sec = 0.2f;

    public Text txtSeconds;
	public Text txtMilliseconds;

    private GameObject myObj;
    private MaskableGraphic[] graphics;
    private Color[] showColor;
    private Color[] hideColor;

    public TimeSpan RemainTime
    {
        get { return UserData.record.bossTime; }
        set
        {
            UserData.record.bossTime = value;
            SetTimeText(UserData.record.bossTime);
        }
    }

    private Action onFinished;

    private void Awake()
    {
        myObj = gameObject;
        myObj.SetActive(true);

        // The graphics are gathered once here, so graphics added under the object later are
        // neither faded nor restored.
        graphics = myObj.GetComponentsInChildren<MaskableGraphic>();
        showColor = new Color[graphics.Length];
        hideColor = new Color[graphics.Length];
        for (int i = 0; i < graphics.Length; i++)
        {
            showColor[i] = hideColor[i] = graphics[i].color;
            // The hidden colour keeps the RGB values and drops only alpha, so a fade changes
            // transparency alone.
            hideColor[i].a = 0;
        }

        // This is only the default handler: SetOnFinished overwrites it, so a caller who still
        // wants the fade-out must call FadeOut from its own callback.
        onFinished += FadeOut;

        myObj.SetActive(false);
    }

    public void FadeIn()
    {
        StartCoroutine(ColorChange(graphics, hideColor, showColor, fade_in_sec));
    }

    public void FadeOut()
    {
        // Stopping all coroutines also ends a countdown that is still running, not just a fade.
        StopAllCoroutines();
        if (myObj.activeSelf)
        {
            StartCoroutine(ColorChange(graphics, showColor, hideColor, fade_out_sec));
        }
    }

    public void Off()
    {
        myObj.SetActive(false);
    }

    public void SetOnFinished(Action onFinished)
    {
        this.onFinished = onFinished;
    }

    public void StartTimer(TimeSpan remainTime, float delay)
    {
        StopAllCoroutines();
        RemainTime = remainTime;
        myObj.SetActive(true);
        FadeIn();
        StartCoroutine(TimerAction(delay));
    }

    private void SetTimeText(TimeSpan remainTime)
    {
        int second = remainTime.Seconds;
        // Dividing by 10 gives hundredths: 1 234 ms shows "1" and "23". Only the Seconds component
        // is shown, so 1 min 15 s displays 15.
        int milisec = remainTime.Milliseconds / 10;

        txtSeconds.text = second.ToString("0");
        txtMilliseconds.text = milisec.ToString("D2");
    }

    IEnumerator TimerAction(float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        // Elapsed time is taken from DateTime.Now between frames, so the countdown follows
        // wall-clock time and is not scaled by Time.timeScale.
        DateTime checkPoint = DateTime.Now;
        TimeSpan zeroTime = TimeSpan.Zero;

        // The loop ends only once RemainTime is negative; the text is then set to zero, but the
        // stored time stays negative.
        while (RemainTime >= zeroTime)
        {
            SetTimeText(RemainTime);
            yield return new WaitForEndOfFrame();

            TimeSpan runTime = DateTime.Now.Subtract(checkPoint);
			RemainTime = RemainTime.Subtract (runTime);
            checkPoint = DateTime.Now;
         }
        SetTimeText(zeroTime);

        if (onFinished != null)
        {
            onFinished();
        }
    }

    IEnumerator ColorChange(MaskableGraphic[] obj, Color[] start, Color[] end, float playTime)
    {
        float time = 0;
        float multiplier = 1f / playTime;
        while (time < playTime)
        {
            SetColor(obj, start, end, time * multiplier);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // The end colours are set exactly because the last lerp step stops short of a ratio of 1.
        SetColor(obj, end);
    }

    private void SetColor(MaskableGraphic[] obj, Color[] color)
    {
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].color = color[i];
        }
    }

    private void SetColor(MaskableGraphic[] obj, Color[] start, Color[] end, float ratio)
    {
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].color = Color.Lerp(start[i], end[i], ratio);
        }
    }
}
