/*
 * Shows a skill's name, level and description in a popup that fades in, stays open while repeated
 * Pop calls extend its timer, and then fades out. Init records each child graphic's starting color
 * as its shown color and hides the object. Pop either starts the fade coroutine or adds time to
 * the visible period. Fading lerps between a transparent white and the recorded colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkillDescPop : MonoBehaviour {
    public Text             txtName;
    public Text             txtDesc;
    public Text             txtLv;

    /// <summary>
    /// Fully transparent white, used as the hidden state of every graphic.
    /// </summary>
    private Color           hideColor = new Color(1f, 1f, 1f, 0f);
    private SkillData       data;
    private GameObject      myObj;
    private MaskableGraphic[] mgObjs;
    private Color[]         showColor;
    private bool            isPop;
    private float           popupSec;

    public string Name {
        set {
            txtName.text    = value;
        }
    }

    public string Description {
        set {
            txtDesc.text = value;
        }
    }

    public int Level {
        set {
            txtLv.text = value.ToString();
        }
    }

    /// <summary>
    /// Activates the object first, because GetComponentsInChildren without includeInactive only
    /// returns graphics on active objects. The object is hidden again once the colors have been
    /// captured.
    /// </summary>
    public void Init(SkillData data) {
        myObj       = gameObject;
        myObj.SetActive(true);

        mgObjs      = myObj.GetComponentsInChildren<MaskableGraphic>();
        showColor   = new Color[mgObjs.Length];
        for (int i = 0; i < showColor.Length; ++i) {
            showColor[i] = mgObjs[i].color;
        }

        this.data = data;
        this.Level = data.level;
        this.Name = data.name;
        this.Description = data.Description;

        myObj.SetActive(false);
    }

    private void Refresh() {
        this.Level = data.level;
        this.Description = data.Description;
    }

    /// <summary>
    /// The text is refreshed on every call. The first call gives 1 s of visibility after the
    /// fade-in; while the popup is visible, each later call adds addTime. SkillButton calls this
    /// every frame of a hold, so the popup stays open for about the length of the hold plus one
    /// second.
    /// </summary>
    public void Pop(float addTime) {
        Refresh();

        if (isPop) {
            popupSec += addTime;
        } else {
            isPop = true;
            popupSec = 1.0f;

            myObj.SetActive(true);
            StartCoroutine(PopupAction());
        }
    }

    /// <summary>
    /// Fades in over 0.5 s (time * 2 runs from 0 to 1), waits until popupSec is used up, then fades
    /// out over 0.5 s.
    /// </summary>
    private IEnumerator PopupAction() {
        float time = 0;

        SetColor(hideColor);
        while (time < 0.5f) {
            SetColor(hideColor, showColor, time * 2f);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        SetColor(showColor);

        while (popupSec > 0.0f) {
            yield return new WaitForEndOfFrame();
            popupSec -= Time.deltaTime;
        }
        // Clearing isPop before the fade-out lets a Pop during the fade-out start a new coroutine;
        // this one then stops fading and leaves the object active.
        isPop = false;
        time = 0;

        while (!isPop && time < 0.5f) {
            SetColor(showColor, hideColor, time * 2f);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        if (!isPop) {
            myObj.SetActive(false);
        }
    }

    /// <summary>
    /// The color arrays are indexed in step with mgObjs; Init sizes showColor to match.
    /// </summary>
    private void SetColor(Color[] start, Color end, float ratio) {
        for (int i = 0; i < mgObjs.Length; ++i) {
            mgObjs[i].color = Color.Lerp(start[i], end, ratio);
        }
    }

    private void SetColor(Color start, Color[] end, float ratio) {
        for (int i = 0; i < mgObjs.Length; ++i) {
            mgObjs[i].color = Color.Lerp(start, end[i], ratio);
        }
    }

    private void SetColor(Color color) {
        for (int i = 0; i < mgObjs.Length; ++i) {
            mgObjs[i].color = color;
        }
    }

    private void SetColor(Color[] color) {
        for (int i = 0; i < mgObjs.Length; ++i) {
            mgObjs[i].color = color[i];
        }
    }
}
