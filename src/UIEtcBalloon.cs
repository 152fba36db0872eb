/*
 * Serves as a popup balloon for a collection item. Pop fills icon, title, description and a copied
 * count, places the balloon and restarts a fade-in coroutine. That coroutine raises the alpha of
 * background, icon, title and description from 0 to 1 over fadeInTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIEtcBalloon : MonoBehaviour {
    public Image imgBg;
    public Image imgIcon;
    public Text txtTitle;
    public Text txtDescription;
    public Text txtCount;


    Transform myTrans;
    GameObject myObj;
    MaskableGraphic graphic;

    public float fadeInTime = 0.5f;

    readonly Color hideColor = new Color(1f, 1f, 1f, 0f);
    readonly Color showColor = Color.white;

    public Vector3 LocalPosition {
        set {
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

    public void Pop(Sprite icon, string title, string description, Text tCount, Vector3 position) {
        // Caps how low the balloon sits: any y below -1680 is raised to -1680.
        if( position.y < -1680f ){
            position.y = -1680f;
        }
        // Deactivating first stops a fade still running from an earlier Pop, so the new one starts
        // from transparent.
        myObj.SetActive(false);
        imgIcon.overrideSprite = icon;
        txtTitle.text = title;
        txtDescription.text = description;
        txtCount.text = tCount.text;
        txtCount.color = tCount.color;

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
            // With the default 0.5 s the multiplier is 2, so the alpha is 0.5 after 0.25 s;
            // txtCount is not faded.
            SetColor(Color.Lerp(hideColor, showColor, time * multiplier));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        SetColor(showColor);
    }
}
