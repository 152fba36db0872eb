/*
 * A bottom-bar button whose background sprite and lock icon follow a Lock, Normal or Selected
 * state, and which shows a fading popup when pressed while locked. Init builds a sprite table
 * indexed by the enum values. It runs lazily, from Awake or the first SetState that gets past the
 * same-state check, so SetState also works before Awake. Pop fades the popup in over half a
 * second, holds it, then fades it out, and pops during the fade-in or hold extend the hold.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIBottomButton : MonoBehaviour
{
    public Sprite btnBgNormal;
    public Sprite btnBgSelected;
    public Sprite btnBgLock;
    public Image imgBg;

    public GameObject iconLock;

    public GameObject popObj;

    public enum State
    {
        Lock,
        Normal,
        Selected,
    }

    private Sprite[] spriteList;

    private void Awake()
    {
        if (spriteList == null)
        {
            Init();
        }
    }

    private void Init()
    {
        // The array is indexed by (int)State, so its slots must follow the enum order: Lock 0,
        // Normal 1, Selected 2.
        spriteList = new Sprite[3];
        spriteList[(int)State.Lock] = btnBgLock;
        spriteList[(int)State.Normal] = btnBgNormal;
        spriteList[(int)State.Selected] = btnBgSelected;

        iconLock.SetActive(state == State.Lock);
        imgBg.overrideSprite = spriteList[(int)state];
        imgBg.SetNativeSize();


        popupSec = 0f;
        isPop = false;
        popupImgs = popObj.GetComponentsInChildren<MaskableGraphic>();
        popObj.SetActive(false);
    }

    public void SetState(State state)
    {
        // Because state starts as Normal, SetState(Normal) returns here without running Init or
        // reapplying the sprite.
        if (this.state == state)
        {
            return;
        }

        if (spriteList == null)
        {
            Init();
        }
        this.state = state;

        iconLock.SetActive(state == State.Lock);
        imgBg.overrideSprite = spriteList[(int)state];
        imgBg.SetNativeSize();
    }

    private readonly Color hideColor = new Color(1f, 1f, 1f, 0f);
    private readonly Color showColor = Color.white;
    private float popupSec = 0f;
    private bool isPop = false;

    private MaskableGraphic[] popupImgs;

    private State state = State.Normal;

    public void Pop()
    {
        if (state != State.Lock)
        {
            return;
        }

        if (isPop)
        {
            // Each extra press adds half a second, so three quick presses hold the popup for about
            // 1 + 0.5 + 0.5 = 2 seconds after it has faded in.
            popupSec += 0.5f;
            return;
        }

        isPop = true;
        popupSec = 1f;
        StartCoroutine(PopupAction());
    }

    private IEnumerator PopupAction()
    {
        SetPopupColor(hideColor);
        popObj.SetActive(true);

        float time = 0;
        while (time < 0.5f)
        {
            // Multiplying by 2 maps the 0.5-second fade onto a lerp ratio from 0 to 1.
            SetPopupColor(Color.Lerp(hideColor, showColor, time * 2));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        SetPopupColor(showColor);

        while (popupSec > 0)
        {
            yield return new WaitForEndOfFrame();
            popupSec -= Time.deltaTime;
        }
        // Clearing isPop lets a Pop during the fade-out start a fresh coroutine; this loop then
        // stops, and popObj is left active for the new run.
        isPop = false;

        time = 0;
        while (!isPop && time < 0.5f)
        {
            SetPopupColor(Color.Lerp(showColor, hideColor, time * 2));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        if (!isPop)
        {
            popObj.SetActive(false);
        }
    }

    private void SetPopupColor(Color color)
    {
        for (int i = 0; i < popupImgs.Length; i++)
        {
            popupImgs[i].color = color;
        }
    }
}
