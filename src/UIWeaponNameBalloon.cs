/*
 * Shows a short-lived weapon name label. Pop sets text and position, and then a coroutine fades
 * background and text in over fadeInTime. The label holds for showTime, fades out over
 * fadeOutTime, and the object is then deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIWeaponNameBalloon : MonoBehaviour {
    public Image bg;
    public Text txt;

    Transform myTrans;
    GameObject myObj;
    MaskableGraphic graphic;

    public float fadeInTime = 0.5f;
    public float showTime = 1f;
    public float fadeOutTime = 0.5f;

    readonly Color hideColor = new Color(1f, 1f, 1f, 0f);
    readonly Color showColor = Color.white;

    public string Text {
        set {
            txt.text = value;
        }
    }

    public Vector3 LocalPosition {
        set {
            // The whole position is used here, x included.
            myTrans.localPosition = value;
        }
    }

    public void Init() {
        myTrans = transform;
        myObj = gameObject;
        myObj.SetActive(false);
    }

    public void Pop(string name, Vector3 position) {
        // Deactivating first cancels a sequence still running, so a repeated Pop restarts from the
        // fade-in.
        myObj.SetActive(false);
        Text = name;
        LocalPosition = position;

        myObj.SetActive(true);
        StartCoroutine(PopAction());
    }

    void SetColor(Color color) {
        bg.color = color;
        txt.color = color;
    }

    /// <summary>
    /// With the default times the whole sequence lasts about 2 seconds: 0.5 fading in, 1 shown, 0.5
    /// fading out.
    /// </summary>
    IEnumerator PopAction() {
        float time = 0.0f;
        float multiplier = 1.0f / fadeInTime;

        while (time < fadeInTime) {
            SetColor(Color.Lerp(hideColor, showColor, time * multiplier));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        SetColor(showColor);
        yield return new WaitForSeconds(showTime);

        time = 0f;
        multiplier = 1f / fadeOutTime;

        while (time < fadeOutTime) {
            SetColor(Color.Lerp(showColor, hideColor, time * multiplier));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        SetColor(hideColor);
        yield return new WaitForEndOfFrame();
        myObj.SetActive(false);
    }
}
