/*
 * Plays an eight-page story sequence, with one image per page and text that types out line by
 * line. Play loads the images from Resources and draws page 0. Any key press goes through Skip:
 * while text is typing it finishes the page at once, and a second press advances with Next. After
 * the last page Next drops the images, hides the object and calls the finish callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Prologue : MonoBehaviour {
    /// <summary>
    /// Only None, Play and Skip are assigned here: Play while text is typing, and Skip once the
    /// page is complete or the player asked to complete it.
    /// </summary>
    public enum State {
        None,
        Play,
        Wait,
        Skip
    }

    public Image img;
    public Text txt;
    public GameObject objNext;
    public Sprite[] sprite = new Sprite[8];

    private int curIndex;
    private Action onFinished;
    private State state;

    public void Play(Action onFinished) {
        Manager<AudioManager>.Instance.PlayBGM("bgm_prologue");
        sprite = new Sprite[8];
        for (int i = 0; i < sprite.Length; i++) {
            sprite[i] = Resources.Load<Sprite>(
                string.Format("Img/Prologue/prologue_{0}", i + 1));
        }
        gameObject.SetActive(true);
        this.onFinished = onFinished;
        curIndex = 0;
        Draw();
    }

    /// <summary>
    /// Past the last page, the sprite references are cleared and the object is hidden before the
    /// callback, so the callback sees the prologue already closed.
    /// </summary>
    public void Next() {
        ++curIndex;
        if (curIndex < sprite.Length) {
            Draw();
        }
        else {
            sprite = null;
            curIndex = 0;
            gameObject.SetActive(false);
            img.overrideSprite = null;
            System.GC.Collect();
            if (onFinished != null) {
                onFinished();
            }
        }
    }

    /// <summary>
    /// The next-page marker stays hidden until TextAction finishes the page's text.
    /// </summary>
    private void Draw() {
        img.overrideSprite = sprite[curIndex];
        objNext.SetActive(false);
        StartCoroutine(TextAction(StrMgr.Instance.GetPrologueStr(curIndex), 0.5f));
    }

    /// <summary>
    /// The first press only switches to Skip, which ends the typing; a press while already in Skip
    /// advances the page.
    /// </summary>
    public void Skip () {
        if (state == State.Skip) {
            Next();
        }
        else {
            state = State.Skip;
        }
    }
    
    private void Update() {
        if (Input.anyKeyDown) {
            Skip();
        }
    }

    /// <summary>
    /// Reveals str one line at a time over playTime seconds per line, keeping earlier lines in
    /// beforeStr; blank lines only pause for playTime.
    /// </summary>
    private IEnumerator TextAction(string str, float playTime) {
        txt.text = null;
        float time = 0.0f;
        string[] line = str.Split('\n');
        string beforeStr = null;
        state = State.Play;
        for (int i = 0; i < line.Length; ++i) {
            if (state == State.Skip) {
                break;
            }
            if (i > 0) {
                beforeStr += '\n';
            }
            if (string.IsNullOrEmpty(line[i])) {
                yield return new WaitForSeconds(playTime);
                continue;
            }
            time = 0;
            // Leaving Play, for example after a key press, stops this line's animation at once;
            // the loop then breaks and the full text is shown.
            while (time < playTime && state == State.Play) {
                // Shows at least one character and grows to the full line. For example, a
                // 10-character line with playTime 0.5 at time 0.25 gives Lerp 5.5, so 6 characters
                // are shown.
                int strLength = Mathf.CeilToInt(Mathf.Lerp(1, line[i].Length, time / playTime));
                txt.text = beforeStr + line[i].Substring(0, strLength);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
            beforeStr += line[i];
        }
        txt.text = str;
        objNext.SetActive(true);
        // A page that finished on its own is set to Skip, so one key press then advances.
        if (state == State.Play) {
            state = State.Skip;
        }
    }
}
