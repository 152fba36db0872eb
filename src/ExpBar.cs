/*
 * Drives an experience bar whose fill amount is the value, plus a temporary "+N XP" label and a
 * linear fill animation. Init hides the label and sets the fill directly. PopAddExpLabel shows the
 * label for three seconds, and GuageAni moves the fill from a start to an end value over playTime,
 * then calls an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class ExpBar : MonoBehaviour
{
    #region user values
    public Image progressBar;
    public Text expLabel;

    // animation
    public float playTime = 0.3f;
    #endregion

    public float Val
    {
        get
        {
            return progressBar.fillAmount;
        }

        set
        {
            progressBar.fillAmount = value;
        }
    }

    // public methods
    public void Init(float val)
    {
        expLabel.gameObject.SetActive(false);
        Val = val;
    }

    public void PopAddExpLabel(LargeFloat exp)
    {
        StartCoroutine(PopExpLabelAction(exp));
    }

    public void GuageAni(float startVal, float endVal, System.Action onFinish = null)
    {
        StartCoroutine(GueageAniAction(startVal, endVal, onFinish));
    }

    // private methods
    IEnumerator PopExpLabelAction(LargeFloat expVal)
    {
        expLabel.text = string.Format("+{0} XP", expVal);
        expLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        expLabel.gameObject.SetActive(false);
    }

    IEnumerator GueageAniAction(float startVal, float endVal, System.Action onFinish = null)
    {
        var time = 0f;

        // Mathf.Lerp clamps its ratio, so a last frame that overshoots playTime cannot push the
        // fill past endVal.
        while (time < playTime)
        {
            yield return new WaitForEndOfFrame();

            time += Time.deltaTime;
            Val = Mathf.Lerp(startVal, endVal, time / playTime);
        }

        // Also covers a playTime of zero or less, where the loop never runs.
        Val = endVal;

        if (onFinish != null)
        {
            onFinish();
        }
    }
}
