/*
 * Shows the next auto-job offer with its gold and cash prices and sells it. OnEnable loads the
 * offer from UserData.job through SetData and subscribes both button checks to money updates, and
 * OnDisable removes the same two handlers. A purchase goes through OnClickCash or OnClickGold,
 * then Upgrade. Upgrade buys the job, refreshes the home menu and loads the following offer
 * through SetData, all before the saved price is deducted. SetData crossfades between the offer
 * panel and the empty panel only when an offer appears or disappears.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoJobShop : MonoBehaviour
{
    public Text            cashCostText;
    public Text            goldCostText;
    public UIAutoSpeechBubble txtBubble;
    public MonsterAniCtrl  monAni;
    public UIAlphaAction   objEnables;
    public UIAlphaAction   objDisables;
    public UIAlphaAction   objFull;
    public GameObject      objEmptyImg;
    public UICostCheckBtn  goldBuyBtn;
    public UICostCheckBtn  cashBuyBtn;

    /// <summary>
    /// Current offer. Null means there is nothing to sell, and the buy handlers and button checks
    /// then do nothing.
    /// </summary>
    Job data;
    void OnEnable()
    {
        if (UserData.job != null) SetData(UserData.job.GetAutoShopData());
        if (data != null) txtBubble.Play();
        CheckGoldBuyButton();
        CheckCashBuyButton();
        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckGoldBuyButton);
        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Cash, CheckCashBuyButton);
    }
    void OnDisable()
    {
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckGoldBuyButton);
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Cash, CheckCashBuyButton);
    }
    public void SetData(Job data)
    {
        bool isEnableData = (data != null);
        // The panels are set outright first, so a null-to-null or offer-to-offer call still ends
        // with the right panel showing. The branches below replace this with a crossfade only when
        // the offer appears or disappears.
        objEnables.SetActive(isEnableData);
        objDisables.SetActive(!isEnableData);
        objFull.SetActive(false);
        if (this.data == null && data != null)
        {
            objEnables.SetActive(false);
            objDisables.FadeOut(objEnables.FadeIn);
        }
        else if (this.data != null && data == null)
        {
            objDisables.SetActive(false);
            objEnables.FadeOut(objDisables.FadeIn);
        }
        this.data = data;
        if (data != null)
        {
            cashCostText.text = data.autoCashCost.ToIntString();
            goldCostText.text = data.autoGoldCost.ToIntString();
            monAni.Init(data.attacker);
            txtBubble.Msg = StrMgr.instance.GetMineAutoShopTalk((int)data.id);
        }
        else
        {
            // With no offer, the empty image shows only when the player owns no jobs at all.
            objEmptyImg.SetActive(UserData.job.allList.Count == 0);
        }
    }

    public void OnClickCash()
    {
        // While the auto-mine tutorial plays, it consumes the click and nothing is bought.
        if (Manager<TutorialMgr>.Instance.Play(TutorialKey.MineAuto)) return;

        if (data == null || UserData.money.Cash < data.autoCashCost)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_CASH);
            return;
        }
        // The price is copied first because Upgrade replaces data with the next offer, whose price
        // would otherwise be charged.
        LargeFloat value = data.autoCashCost;
        Upgrade();
        UserData.money.AddCash(-value);
        Manager<GameMgr>.Instance.display.Cash = UserData.money.Cash;
    }

    public void OnClickGold()
    {
        if (Manager<TutorialMgr>.Instance.Play(TutorialKey.MineAuto)) return;

        if (data == null || UserData.money.Gold < data.autoGoldCost)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_GOLD);
            return;
        }
        LargeFloat value = data.autoGoldCost;
        Upgrade();
        UserData.money.AddGold(-value);
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
    }

    void Upgrade()
    {
        UserData.job.BuyAutoJob(data);
        HomeMenu.Instance.Refresh(data);
        SetData(UserData.job.GetAutoShopData());
    }

    void CheckCashBuyButton()
    {
        // With no offer, the button keeps whatever enable state it already had.
        if (data == null) return;

        cashBuyBtn.Enable = (UserData.money.Cash >= data.autoCashCost);
    }

    void CheckGoldBuyButton()
    {
        if (data == null) return;

        goldBuyBtn.Enable = (UserData.money.Gold >= data.autoGoldCost);
    }
}
