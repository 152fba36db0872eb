/*
 * Serves as a popup balloon for relics. Pop fills icon, title and description, moves the balloon
 * vertically to the tapped frame and starts a fade-in that raises the alpha of all four graphics
 * from 0 to 1 over fadeInTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIRelicBalloon : MonoBehaviour {
    public Image imgBg;
    public Image imgIcon;
    public Text txtTitle;
    public Text txtDescription;

    Transform myTrans;
    GameObject myObj;
    MaskableGraphic graphic;

    public float fadeInTime = 0.5f;

    readonly Color hideColor = new Color(1f, 1f, 1f, 0f);
    readonly Color showColor = Color.white;

    public Vector3 LocalPosition {
        set {
            // Only y is taken over; x and z are always zero.
            var temp = Vector3.zero;
            temp.y = value.y;
            myTrans.localPosition = temp;
        }
    }

    public void Init() {
        myTrans = transform;
        myObj = gameObject;
        myObj.SetActive(false);
    }

    public void Pop(Sprite icon, string title, string description, Vector3 position) {
        // Turning the object off ends any running fade, and turning it back on is needed before
        // StartCoroutine can run.
        myObj.SetActive(false);
        imgIcon.overrideSprite = icon;
        txtTitle.text = title;
        txtDescription.text = description;

        LocalPosition = position;

        myObj.SetActive(true);
        StartCoroutine(PopAction());
    }

    public void Close() {
        myObj.SetActive(false);
    }

    void SetColor(Color color) {
        imgBg.color = color;
        imgIcon.color = color;
        txtTitle.color = color;
        txtDescription.color = color;
    }

    IEnumerator PopAction() {
        float time = 0.0f;
        float multiplier = 1.0f / fadeInTime;

        while (time < fadeInTime) {
            SetColor(Color.Lerp(hideColor, showColor, time * multiplier));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        // Sets the exact end color, since the loop stops before time * multiplier reaches 1.
        SetColor(showColor);
    }
}
