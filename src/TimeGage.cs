/*
 * Shows a countdown as HH:MM:SS text and as an image fill equal to the current time's share of
 * maxTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeGage : MonoBehaviour {
    private const string text_format = "{0:D2}:{1:D2}:{2:D2}";
    public Image gageFg;
    public Text text;

    private TimeSpan currentTime;
    private TimeSpan maxTime;

    public TimeSpan CurrentTime {
        get { return currentTime; }
        set {
            currentTime = value;
            text.text = string.Format(text_format, value.Hours, value.Minutes, value.Seconds);
            // The fill is current ticks divided by max ticks; for example, 30 minutes of 1 hour
            // gives 0.5.
            gageFg.fillAmount = (float)value.Ticks / (float)maxTime.Ticks;
        }
    }

    public TimeSpan MaxTime {
        get { return maxTime; }
        set {
            maxTime = value;
            // Setting a new maximum also resets the gauge to full.
            CurrentTime = value;
        }
    }

    public void ChangeMaxTime(TimeSpan newMaxTime) {
        maxTime = newMaxTime;
        // Keeps the current time and redraws it, so only the fill ratio changes.
        CurrentTime = currentTime;
    }
}   
