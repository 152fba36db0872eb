/*
 * Flashes a group of child Images and a set of Texts. Over popSec the images fade in from
 * transparent to their original colors while the texts blend toward textColor; after showDelay the
 * images fade out and the texts blend back over hideSec, and the object hides. Init records the
 * original colors and must run before Play. State.Free gates Play, and OnDisable restores the
 * original colors when a run is cut short.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UpArrowFX : MonoBehaviour {
	public enum State {
		Free,
		Playing,
	};

	public float popSec = 0.5f;
	public float showDelay = 0.2f;
	public float hideSec = 0.5f;

    public Text[] text;

	private UnityEngine.Color[] textOrginColor;
	public UnityEngine.Color textColor = new UnityEngine.Color(125f/255f, 1f, 1f/255f, 1f);
	
	private UnityEngine.Color[] showColor;
	private UnityEngine.Color[] hideColor;

	private GameObject myObj;
	private MaskableGraphic[] objs;

	private State state;

	// Use this for initialization
	public void Init () {
		myObj = this.gameObject;
		myObj.SetActive(true);

		// The object is active around this lookup because the default call skips components on
		// inactive objects; the result includes this object's own Image if it has one.
		objs = transform.GetComponentsInChildren<Image>();
		showColor = new Color[objs.Length];
        hideColor = new Color[objs.Length];
		for (int i = 0; i < objs.Length; i++) {
            // hideColor is the same color with alpha 0, so the fades change only transparency.
            hideColor [i] = showColor [i] = objs [i].color;
            hideColor [i].a = 0f;
		}
		textOrginColor = new Color[text.Length];
		for (int i = 0; i < text.Length; i++) {
			textOrginColor[i] = text[i].color;
		}
		myObj.SetActive(false);
		state = State.Free;
	}

	public void Play () {
		if (state != State.Free)
			return;
		myObj.SetActive(true);
		StartCoroutine(ChanageColor());
	}

	public void Off () {
		myObj.SetActive(false);
	}

	private void OnDisable () {
		if (state == State.Playing) {
			StopAllCoroutines();
			SetTextColor(textOrginColor);
			SetColor(hideColor);
			state = State.Free;
		}
	}

	private IEnumerator ChanageColor () {
		state = State.Playing;
		float time = 0f;
		// Pow(popSec, -1) equals 1/popSec; with popSec 0.5 the multiplier is 2, so at time 0.2 the
		// ratio is 0.4.
		float multiplyer = Mathf.Pow(popSec, -1f);
		float ratio = 0f;
		while (time < popSec) {
			ratio = time * multiplyer ;
			SetColor(textOrginColor, textColor, ratio);
			SetColor(hideColor, showColor, ratio);
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		SetColor(showColor);
		SetTextColor(textColor);
		yield return new WaitForSeconds(showDelay);

		time = 0f;
		multiplyer = 1f / hideSec;
		while (time < hideSec) {
			ratio = time * multiplyer;
			SetColor(showColor, hideColor, ratio);
			// With isReverse the ratio becomes 1 − ratio, so the same start-to-textColor lerp runs
			// backward from textColor to the original colors.
			SetColor(textOrginColor, textColor, ratio, true);
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		SetTextColor(textOrginColor);
		SetColor(hideColor);
		// state returns to Free before the object is deactivated, so OnDisable sees Free and does
		// not reset the colors a second time.
		yield return new WaitForEndOfFrame();
		state = State.Free;
		myObj.SetActive(false);
	}
	
	private void SetColor (Color[] start, Color[] end, float ratio) {
		for (int i = 0; i < objs.Length; i++) {
			objs[i].color = Color.Lerp(start[i], end[i], ratio);
		}
	}

	private void SetColor (Color[] color) {
		for (int i = 0; i < objs.Length; i++) {
			objs[i].color = color[i];
		}
    }

    /// <summary>
    /// The text overload lerps each text from its own start color toward one shared end color; the
    /// start array is sized to text.Length in Init.
    /// </summary>
    private void SetColor (Color[] start, Color end, float ratio, bool isReverse = false) {
        if (isReverse)
            ratio = 1f - ratio;
        for (int i = 0; i < start.Length; i++) {
            text[i].color = Color.Lerp(start[i], end, ratio);
        }
    }
    private void SetTextColor (Color[] color) {
        for (int i = 0; i < text.Length; i++) {
            text[i].color = color[i];
        }
    }
	
	private void SetTextColor (Color color) {
		for (int i = 0; i < text.Length; i++) {
			text[i].color = color;
		}
	}
}
