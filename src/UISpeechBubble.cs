/*
 * Fades a bubble in, shows either text typed out line by line or an emoticon, then fades it out
 * and hides the object. state blocks a new Talk while one plays and is reset on disable. talkID is
 * bumped on every Talk and wraps at 100; a fade-out stops and leaves the object alone once that
 * value has changed. Init must run first: it caches the GameObject, scales the fade times by
 * showTime, chooses the content and hides the bubble.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;

public class UISpeechBubble : MonoBehaviour {
	public enum State {
		None,
		Play,
	}
	public enum Mode {
		Txt,
		Imoticon
	}
	public float showTime = 1.5f;

	public int maxLine = 2;
	public Image imgBubble;
	public Image imgImoticon;
	public Text txt;
	private GameObject myObj;
	
	private int talkID;
		
	private float intro_sec = .15f;
	private float end_sec = .3f;

	private float alpha;
    public float Alpha {
        get {
            return alpha;
        }
        // The bubble, and the emoticon when visible, become white with this alpha, while the text
        // keeps its own RGB and takes only the alpha.
        set {
            Color c = new Color(1f, 1f, 1f, value);
            alpha = value;
            imgBubble.color = c;
            if (imgImoticon.gameObject.activeSelf)
                imgImoticon.color = c;
            if (txt.gameObject.activeSelf) {
                txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, value);
            }
        }
    }
    public string Text { set { txt.text = value; } }
    private State state;

    public void Init (Mode mode) {
        myObj = gameObject;
        // With showTime 1.5, the fade-in lasts 0.225 s and the fade-out 0.45 s.
        intro_sec = .15f * showTime;
        end_sec = .3f * showTime;
        myObj.SetActive(false);
        switch (mode) {
        case Mode.Imoticon :
            imgImoticon.gameObject.SetActive(true);
            txt.gameObject.SetActive(false);
            break;
        case Mode.Txt :
            imgImoticon.gameObject.SetActive(false);
            txt.gameObject.SetActive(true);
            break;
        }
    }
	
	private void SetMode (Mode mode) {
		switch (mode) {
		case Mode.Imoticon :
			imgImoticon.gameObject.SetActive(true);
			txt.gameObject.SetActive(false);
			break;
		case Mode.Txt :
			imgImoticon.gameObject.SetActive(false);
			txt.gameObject.SetActive(true);
			break;
		}
    }

    public void Talk (string str) {
        if (state != State.None)
			return;
        state = State.Play;
        SetMode(Mode.Txt);
		myObj.SetActive(true);
		talkID ++;
		talkID %= 100;
		StartCoroutine(TalkAni(str));		
	}
    /// <summary>
    /// This overload does not call SetMode, so it shows whichever content the last Init or text
    /// Talk left visible.
    /// </summary>
    public void Talk () {
        if (state != State.None)
            return;
        state = State.Play;
        myObj.SetActive(true);
        talkID++;
        talkID %= 100;
        StartCoroutine(TalkAni());
    }
    public void Off () {
		myObj.SetActive(false);
	}

    /// <summary>
    /// Deactivating the object stops its coroutines, so resetting state here lets the next Talk run
    /// even after Off cut an animation short.
    /// </summary>
    private void OnDisable() {
        state = State.None;
    }

    private IEnumerator TalkAni () {
		float time = 0f;
		int myID = talkID;
		
		while (time < intro_sec) {
			Alpha = Mathf.Lerp(0f, 1f, time / intro_sec);
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}
		Alpha = 1f;
		
		time = 0f;
		while (myID == talkID && time < end_sec) {
			Alpha = Mathf.Lerp(1f, 0f, time / end_sec);
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
		}
		// The bubble is hidden only when no later Talk has changed talkID in the meantime.
		if (myID == talkID)
			myObj.SetActive(false);
        state = State.None;
    }

    private IEnumerator TalkAni (string msg) {
        float time = 0f;
        int myID = talkID;
        Text = null;
        // Each non-empty line is typed out over 2.5 s, and multiple turns elapsed seconds into a
        // 0..1 fraction.
        float lineSec = 2.5f;
        float multiple = 1f / lineSec;
        
		string[] line = msg.Split ('\n');
	    StringBuilder sb = new StringBuilder();
        while (time < intro_sec) {
            Alpha = Mathf.Lerp(0f, 1f, time / intro_sec);
            yield return new WaitForEndOfFrame ();
            time += Time.deltaTime;
        }
        Alpha = 1f;
	    for (int i = 0; i < line.Length; i++) {
	        // Only the last maxLine lines stay on screen. With maxLine 2 and lines "ab", "c", "d",
	        // reaching "d" removes "ab" plus its newline (3 characters) from the front, so "c" and
	        // its newline remain.
	        if (i >= maxLine) {
	            string removeStr = line[i - maxLine];
	            sb.Remove(0, removeStr.Length + 1);
	        }
	        // An empty line only pauses; it still gets the newline below, so the buffer removal
	        // above stays one line at a time.
	        if (string.IsNullOrEmpty(line[i])) {
	            yield return new WaitForSeconds(lineSec);
	        }
	        else {
                time = 0f;
                while (time < lineSec) {
                    // The revealed length grows from 1 character to the full line. For a
                    // 10-character line at 1.25 s, Lerp(1, 10, 0.5) is 5.5, which rounds up to 6
                    // characters.
                    int strLength = Mathf.CeilToInt(Mathf.Lerp(1f, line[i].Length, time * multiple));
                    StringBuilder lineSb = new StringBuilder();
                    lineSb.Append(sb.ToString());
                    lineSb.Append(line[i].Substring(0, strLength));
                    Text = lineSb.ToString();
                    yield return new WaitForEndOfFrame();
                    time += Time.deltaTime;
                }
                sb.Append(line[i]);
	        }
	        sb.Append('\n');
	    }
        // The hold time scales with the whole message at 0.5 s per character, so a 20-character
        // message waits 10 s.
        yield return new WaitForSeconds(msg.Length * 0.5f);

        time = 0f;
        while (myID == talkID && time < end_sec) {
            Alpha = Mathf.Lerp(1f, 0f, time / end_sec);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        if (myID == talkID)
            myObj.SetActive(false);
        state = State.None;
    }
}
