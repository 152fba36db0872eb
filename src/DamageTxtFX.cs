/*
 * Shows a damage number that pops in scale, holds, then drifts by moveVec while its color fades.
 * When it finishes, it deactivates and hands itself to onFinishFunc so the owner can reuse it.
 * Play runs the scale and the move-and-fade coroutines side by side, using the critical colors and
 * scale when asked.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class DamageTxtFX : MonoBehaviour {
    private Text txt;
    private GameObject myObj;
    private Transform myTrans;

    public Color startColor;
    public Color endColor;

    public Color criStartColor;
    public Color criEndColor;

    public float playTime = 1;
    public Vector3 moveVec = new Vector3(20, 90, 0);
    public Vector3 maxScale = new Vector3(1.2f, 1.2f, 1);
    public Vector3 criMaxScale = new Vector3(1.8f, 1.8f, 1);

    public Action<DamageTxtFX> onFinishFunc;

    public LargeFloat Value {
        set {
            // Zero or negative damage is displayed as "Miss" instead of a number.
            if (value <= 0) {
                txt.text = "Miss";
                return;
            }

            txt.text = value.ToString();
        }
    }

    void Awake() {
        Init();
    }

    private void Init() {
        myObj = gameObject;
        myTrans = transform;
        txt = myObj.GetComponent<Text>();
    }

    public void Play(LargeFloat dmg, Vector3 localPos, bool isCritical = false) {
        // Awake does not run while the object has never been active, so Play caches the references
        // itself if needed.
        if (myObj == null) {
            Init();
        }

        Value = dmg;
        myTrans.localPosition = localPos;

        myObj.SetActive(true);

        if (isCritical) {
            StartCoroutine(ScaleAni(criMaxScale, isCritical));
            StartCoroutine(PlayAni(criStartColor, criEndColor));
        } else {
            StartCoroutine(ScaleAni(maxScale, isCritical));
            StartCoroutine(PlayAni(startColor, endColor));
        }
    }

    private IEnumerator ScaleAni(Vector3 endScale, bool isCritical) {
        Vector3 startScale = Vector3.one;

        float time = 0;
        // With playTime 1, the text grows from scale 1 to endScale over 0.15 s. It then shrinks
        // over 0.3 s back to 1, or to 1.5 for a critical hit, finishing about when the drift
        // starts.
        float endTime = playTime * 0.15f;

        while (time < endTime) {
            myTrans.localScale = Vector3.Lerp(startScale, endScale, time / endTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        time = 0;
        endTime *= 2;

        if (isCritical) {
            startScale = new Vector3(1.5f, 1.5f, 1);
        }

        while (time < endTime) {
            myTrans.localScale = Vector3.Lerp(endScale, startScale, time / endTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        myTrans.localScale = startScale;
    }

    private IEnumerator PlayAni(Color sColor, Color eColor) {
        Vector3 startPos = myTrans.localPosition;
        Vector3 endPos = myTrans.localPosition + moveVec;

        // With playTime 1, the color is held for 0.45 s. Over the remaining 0.55 s, the text moves
        // by moveVec and blends to the end color.
        float delay = playTime * 0.45f;
        txt.color = sColor;

        float endTime = playTime - delay;
        yield return new WaitForSeconds(delay);

        float time = 0;
        while (time < endTime) {
            yield return null;
            time += Time.deltaTime;
            float ratio = time / (endTime);
            myTrans.localPosition = Vector3.Lerp(startPos, endPos, ratio);
            txt.color = Color.Lerp(sColor, eColor, ratio);
        }

        myTrans.localPosition = endPos;
        txt.color = eColor;
        yield return null;

        myObj.SetActive(false);

        if (onFinishFunc != null) {
            onFinishFunc(this);
        }
    }
}
