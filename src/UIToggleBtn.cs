/*
 * A toggle switch built on a Button. Each click flips IsOn unless it is locked; the setter shows
 * onObj or offObj, swaps the button image's sprite, and calls onChange only when the value
 * actually changes. SetActive slides the switch between fixed hide and show positions and
 * deactivates it at the end of a hide. Awake wires up the click and applies the stored state once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Button))]
public class UIToggleBtn : MonoBehaviour {
    /// <summary>
    /// These two constants are paired: 0.5 s times 2 reaches a lerp fraction of 1, so changing one
    /// requires setting the other to its reciprocal.
    /// </summary>
    private const float MOVE_TIME = 0.5f;
    private const float SEC_MULTIPLIER = 2f;
    private Button btn;
    private Image imgMain;
    public Sprite imgOn;
    public Sprite imgOff;
    public GameObject onObj;
    public GameObject offObj;
    private bool isOn;
    private bool isLock;
    private System.Action<bool> onChange;
    public bool IsOn {
        get { return isOn; }
        set {
            // The callback runs before isOn is assigned, so reading IsOn inside it still returns
            // the old value.
            if (isOn != value && onChange != null) {
                onChange(value);
            }
            isOn = value;
            onObj.SetActive(isOn);
            offObj.SetActive(!isOn);
            imgMain.overrideSprite = isOn ? imgOn : imgOff;
        }
    }

    public bool IsLock { set { isLock = value; } }

    private RectTransform myTrans;
    private GameObject myObj;

    private readonly Vector3 hidePosition = new Vector3(-410f, 190f, 0f);
    private readonly Vector3 showPosition = new Vector3(-306f, 190f, 0f);

    void Awake () {
        myObj = gameObject;
        myTrans = myObj.GetComponent<RectTransform>();
        btn = myObj.GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
        imgMain = btn.targetGraphic as Image;
        Load();
    }

    private void Load () {
        // Assigning the same value fires no callback but pushes the current state onto the objects
        // and the sprite; imgMain must already be set, which Awake does just before calling this.
        IsOn = isOn;
    }

    private void OnClick () {
        Toggle();
    }

    public void Toggle () {
        if (isLock)
            return;
        IsOn = !IsOn;
    }

    public void SetOnChange (System.Action<bool> onChange) {
        this.onChange = onChange;
    }

    public void SetActive (bool isActive) {
        // Any slide in progress is stopped, and the object is activated first so the coroutine can
        // run on it; a reversed call mid-slide restarts from the fixed start position.
        StopAllCoroutines();
        myObj.SetActive(true);
        StartCoroutine(ActiveAction(isActive));
    }

    private IEnumerator ActiveAction (bool isActive) {
        float time;
        time = 0f;
        Vector3 start = isActive ? hidePosition : showPosition;
        Vector3 end = isActive ? showPosition : hidePosition;
        while (time < MOVE_TIME) {
            myTrans.localPosition = Vector3.Lerp(start, end, time * SEC_MULTIPLIER);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        myTrans.localPosition = end;
        // Waits one more frame at the end position before changing the object's active state.
        yield return new WaitForEndOfFrame();
        myObj.SetActive(isActive);
    }
}
