/*
 * Shows a weapon before and after promotion: SetData fills the left and right panels, then Pop
 * hides the title, arrow and texts and starts PopupAction to reveal them in order. After the base
 * popup time, the title pulses, the left text appears a second later, and the right text and arrow
 * appear half a second after that. The attack arrow then bobs between 10 units below and 10 units
 * above its placed position, one leg per cycle, as long as the state stays Pop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPop : PopupWindow
{
    /// <summary>
    /// One side of the comparison; textObjs groups its labels so they are revealed together.
    /// </summary>
    [System.Serializable]
    public class UIWeapon
    {
        public Sprite Icon{set{icon.overrideSprite = value;}}
        public int Level{set{txtLevel.text = value.ToString();}}
        public int MaxLevel{set{txtMaxLevel.text = string.Format("(Max LV. {0})", value);}}
        public LargeFloat ATK{set{txtAtk.text = value.ToString();}}

        public Image icon;
        public Text txtAtk;
        public Text txtLevel;
        public Text txtMaxLevel;
        public GameObject textObjs;

        public void SetData(WeaponData data)
        {
            Icon = Manager<SpriteMgr>.Instance.GetWeaponIcon(data.iconName);
            ATK = data.atk;
            Level = data.level;
            MaxLevel = data.maxLevel;
        }

        public void SetTextActive(bool isActive)
        {
            textObjs.SetActive(isActive);
        }
    }

    public UIWeapon leftWeapon;
    public UIWeapon rightWeapon;
    public Image atkUpArrow;
    public Transform titleObj;

    Vector3 atkUpStartPos;
    Vector3 atkUpEndPos;

    float cycle = 0.5f;

    /// <summary>
    /// Bounds are taken from the arrow's layout position, so this must run before the arrow is
    /// moved.
    /// </summary>
    public override void Init()
    {
        atkUpStartPos = atkUpEndPos = atkUpArrow.transform.localPosition;
        atkUpStartPos += Vector3.down * 10f;
        atkUpEndPos += Vector3.up * 10f;

        base.Init();
    }

    public override void Pop()
    {       
        titleObj.gameObject.SetActive(false);
        atkUpArrow.gameObject.SetActive(false);
        
        leftWeapon.SetTextActive(false);
        rightWeapon.SetTextActive(false);

        base.Pop();

        StartCoroutine(PopupAction());    
    }

    public void SetData(WeaponData left, WeaponData right)
    {
        leftWeapon.SetData(left);
        rightWeapon.SetData(right);
    }
    
    IEnumerator PopupAction()
    {
        yield return new WaitForSeconds(popSec);

        titleObj.gameObject.SetActive(true);
        StartCoroutine(TitleAction());
        yield return new WaitForSeconds(1f);

        leftWeapon.SetTextActive(true);
        yield return new WaitForSeconds(0.5f);    

        rightWeapon.SetTextActive(true);
        atkUpArrow.gameObject.SetActive(true);

        float time = 0f;
        Vector3 start = atkUpStartPos, end = atkUpEndPos;
        // Turns elapsed time into a 0 to 1 Lerp factor; with cycle 0.5, each second adds 2.
        float multiplier = 1f / cycle;

        while(state == State.Pop)
        {
            time = 0f;
            while(time < cycle)
            {
                atkUpArrow.transform.localPosition = Vector3.Lerp(start, end, time * multiplier);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
            // Snaps to the end, because the last frame's factor is below 1.
            atkUpArrow.transform.localPosition = end;
            yield return new WaitForEndOfFrame();
            // Swapping the bounds reverses direction, so the arrow moves up and then down.
            Swap(ref start, ref end);
        }
    }    

    /// <summary>
    /// Scale follows one full sine period: it reaches 1.2 at 0.25 s and returns to 1 at 0.5 s. For
    /// the second half the sine is negative and Vector3.Lerp clamps it, so the scale stays at 1.
    /// This waits popSec itself, on top of the wait PopupAction has already made.
    /// </summary>
    IEnumerator TitleAction()
    {
        float time = 0f;
        float playTime = 1f;
        Vector3 startScale = Vector3.one;
        Vector3 endScale = new Vector3(1.2f, 1.2f, 1f);
        float freq = 2f * Mathf.PI;

        titleObj.localScale = startScale;

        yield return new WaitForSeconds(popSec);

        while(time < playTime)
        {
            titleObj.localScale = Vector3.Lerp(startScale, endScale, Mathf.Sin(time / playTime * freq));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        titleObj.localScale = startScale;
    }

    void Swap(ref Vector3 a, ref Vector3 b)
    {
        Vector3 temp = a;
        a = b;
        b = temp;
    }
}
