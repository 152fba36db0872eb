/*
 * Shows the result of a sleep event as a bonus, a Secom bonus or a loss of gold, and then opens
 * the popup after a delay. The Set calls choose which of the three objects is visible and whether
 * the popup should appear at all. DelayPop only acts when a Set call has allowed it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SleepEventPop : PopupWindow
{
    public GameObject[] objs;
    public Text txtGold;

    bool isBonusMode;
    bool isPop;

    const int BONUS_INDEX = 0;
    const int MINUS_INDEX = 1;
    const int SECOM_INDEX = 2;

    /// <summary>
    /// The bonus variant and the Secom variant are exclusive, and the minus object is hidden.
    /// </summary>
    public void SetBonusMode(LargeFloat goldBonus, bool isSecom = false)
    {
        isBonusMode = true;
        objs[BONUS_INDEX].SetActive(isBonusMode && !isSecom);
        objs[MINUS_INDEX].SetActive(!isBonusMode);
        objs[SECOM_INDEX].SetActive(isBonusMode && isSecom);

        txtGold.text = goldBonus.ToIntString();
        // A bonus under 1 gold is not popped.
        isPop = goldBonus >= 1;
    }
    
    public void SetMinusMode(LargeFloat goldMinus)
    {
        isBonusMode = false;
        objs[BONUS_INDEX].SetActive(isBonusMode);
        objs[MINUS_INDEX].SetActive(!isBonusMode);
        objs[SECOM_INDEX].SetActive(isBonusMode);

        txtGold.text = goldMinus.ToIntString();
        // Minus mode always pops, whatever the amount.
        isPop = true;
    }

    public override void Close()
    {
        // 골드 갱신
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
        base.Close();
    }

    public void DelayPop(float delay)
    {
        if(isPop)
        {
            myObj.SetActive(true);
            StartCoroutine(DelayPopAction(delay));
        }
    }

    IEnumerator DelayPopAction(float delay)
    {
        // PopupMgr is asked for the StartEvent popup only after the wait.
        yield return new WaitForSeconds(delay);
        Manager<PopupMgr>.Instance.Pop(PopupType.StartEvent);
    }
}
