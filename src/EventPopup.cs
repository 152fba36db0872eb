/*
 * Base for full-screen event popups. It fades every UI graphic and tk2d sprite beneath it between
 * their authored colours and full transparency, spins and grows an action object on fade-in, and
 * can slide itself into another parent. Subclasses call Init once before the first play, and Init
 * records the colours and resting position that the fades and moves return to. Both colour arrays
 * hold the graphics first and the sprites after them, and the setters below rely on that layout.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EventPopup : MonoBehaviour
{
    public Transform actionObj;

    MaskableGraphic[] graphicObj;
    tk2dSprite[] sprite;

    protected Transform myTrans;
    protected GameObject myObj;
    
    Color[] showColor;
    Color[] hideColor;

    Vector3 idlePosition;

    protected bool isInitialzed;

    protected virtual void Init()
    {
        myTrans = transform;
        myObj = gameObject;
        // The object is activated while children are gathered, because GetComponentsInChildren
        // without includeInactive skips inactive objects. It is hidden again once the colours are
        // stored.
        myObj.SetActive(true);

        graphicObj = myTrans.GetComponentsInChildren<MaskableGraphic>();
        sprite = myTrans.GetComponentsInChildren<tk2dSprite>();

        // Example: three graphics and two sprites give five slots, with sprite 0 at index 3.
        hideColor = new Color[graphicObj.Length + sprite.Length];
        showColor = new Color[hideColor.Length];

        for (int i = 0; i < graphicObj.Length; i++)
        {
            showColor[i] = hideColor[i] = graphicObj[i].color;
            // The hide colour keeps the RGB values and only zeroes alpha.
            hideColor[i].a = 0f;
        }

        for (int i = graphicObj.Length; i < hideColor.Length; i++)
        {
            showColor[i] = hideColor[i] = sprite[i - graphicObj.Length].color;
            hideColor[i].a = 0f;
        }

        myObj.SetActive(false);

        idlePosition = myTrans.localPosition;
        isInitialzed = true;
    }

    public void FadeIn(float fadeInTime)
    {
        myTrans.localPosition = idlePosition;
        StartCoroutine(RotaionAndGrowUp(actionObj, fadeInTime));
        StartCoroutine(ColorsChange(hideColor,showColor, fadeInTime));
    }

    public void FadeOut(float fadeOutTime)
    {
        StartCoroutine(ColorsChange(showColor, hideColor, fadeOutTime));
    }

    IEnumerator ColorsChange(Color[] startColor, Color[] endColor, float changeTime)
    {
        float time = 0f;
        // A changeTime of zero gives an infinite multiplier, but the loop is then skipped and the
        // end colours are set directly.
        float myltiplier = 1f / changeTime;

        while (time < changeTime)
        {
            SetObjsColorLerp(startColor, endColor, time * myltiplier);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // Ends exactly on the target colours, because the ratio on the last frame stays below one.
        SetObjsColor(endColor);
    }

    IEnumerator RotaionAndGrowUp(Transform trans, float playTime)
    {
        float startAngle = 0f;
        float endAngle = 360f * 3f;
       
        Vector3 startScale = Vector3.one * 0.2f;
        Vector3 endScale = Vector3.one;
        
        float time = 0f;
        // The ratio is the sine of time scaled to a quarter turn, so it eases out from 0 to 1.
        // With playTime 1 at time 0.5 it is about 0.71, giving roughly 764 degrees and a scale of
        // about 0.77.
        float multiplier = Mathf.PI / 2f / playTime;

        while (time < playTime)
        {
            float ratio = Mathf.Sin(time * multiplier);
            trans.rotation = Quaternion.Euler(0f, 0f, Mathf.Lerp(startAngle, endAngle, ratio));
            trans.localScale = Vector3.Lerp(startScale, endScale, ratio);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        // The 1080-degree end is a whole number of turns, so resetting to zero keeps the same
        // pose.
        trans.rotation = Quaternion.Euler(0f, 0f, 0f);
        trans.localScale = endScale;
    }
    
    void SetObjsColor(Color[] color)
    {
        for (int i = 0; i < graphicObj.Length; i++)
        {
            graphicObj[i].color = color[i];
        }

        for (int i = graphicObj.Length; i < color.Length; i++)
        {
            sprite[i - graphicObj.Length].color = color[i];
        }
    }

    void SetObjsColorLerp(Color[] startColor, Color[] endColor, float ratio)
    {
        for (int i = 0; i < graphicObj.Length; i++)
        {
            graphicObj[i].color = Color.Lerp(startColor[i], endColor[i], ratio);
        }

        for (int i = graphicObj.Length; i < startColor.Length; i++)
        {
            sprite[i - graphicObj.Length].color = Color.Lerp(startColor[i], endColor[i], ratio);
        }
    }

    public virtual void ChangeLayer(Transform layer, bool isMoveAction = true)
    {
        Vector3 popPosiition = idlePosition;
        
        // SetParent keeps the world position by default. The popup therefore starts where it was
        // on screen and slides for 0.5 seconds back to its resting local position under the new
        // parent.
        myTrans.SetParent(layer);
        Vector3 startPosition = myTrans.localPosition;

        if (isMoveAction)
        {
            StartCoroutine(MoveTrans(startPosition, popPosiition));
        }
        else
        {
            myTrans.localPosition = idlePosition;
        }
    }

    IEnumerator MoveTrans(Vector3 startPos, Vector3 endPos)
    {
        float time = 0f;
        float playTime = 0.5f;
        while (time < playTime)
        {
            myTrans.localPosition = Vector3.Lerp(startPos, endPos, time / playTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        myTrans.localPosition = endPos;
    }

}
