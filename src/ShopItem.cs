/*
 * Shows one shop row for a bound Product: icon, name, description, sale and bonus badges, price,
 * and for ad products a cooldown timer. SetData fills everything and, for ad products, starts a
 * coroutine that redraws the remaining time every 0.2 seconds and re-enables the button when the
 * cooldown ends. CheckUpgradeButton ties the buy button to Product.IsBuyButtonEnable. The menu
 * calls it whenever cash changes and calls Refresh after a purchase.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : UIDynamicListItem {
    public Image productImg;
    public Text nameTxt;
    public Text descriptionTxt;
    public Text saleTxt;
    public Text bonusTxt;
    public Text costTxt;
    public Text countTxt;

    public Text txtMinutes;
    public Text txtSeconds;
    public GameObject saleObj;
    public GameObject bonusObj;
    public GameObject cashIconObj;
    public GameObject objAd;
    public GameObject objNoneAd;
    public GameObject objTimer;
    public GameObject objCurrency;
    public UICostCheckBtn upgradeBtn;
    public UISpriteAni adAni;
    private Product data;
    private GameObject myObj;

    /// <summary>
    /// Runs lazily from the first SetData; myObj being non-null marks that setup has been done.
    /// </summary>
    private void Init () {
        myObj = gameObject;
        adAni.Init(0);
    }

    /// <summary>
    /// Unity stops a component's coroutines when its object is disabled, so the cooldown timer is
    /// restarted here when the row becomes visible again.
    /// </summary>
    private void OnEnable () {
        if (objTimer.activeSelf && data != null) {
            StartCoroutine(CoolTimeTimerAction());
        }
        if (data != null) {
            CheckUpgradeButton();
        }
    }

    /// <summary>
    /// Rebinding a row first stops all running coroutines, so a timer from the previously bound
    /// product cannot keep writing into this row.
    /// </summary>
    public override void SetData<T> (T tData) {
        if (myObj == null) {
            Init();
        }
        StopAllCoroutines();

        data = tData as Product;

        // 임시로 방패 상자의 남은 개수 보이도록..
        if (data.productID == 18) {
            // Only product 18 shows a remaining-count label, read from the saved record.
            countTxt.text = string.Format(StrMgr.Instance.GetStr(StrKey.GUI_REMAIN_CNT), UserData.record.GetShopItemCount(data.productID));
            countTxt.gameObject.SetActive(true);
        }
        else {
            countTxt.gameObject.SetActive(false);
        }
        productImg.overrideSprite = Manager<SpriteMgr>.Instance.GetShopIcon(data.iconName);
        productImg.SetNativeSize();
        nameTxt.text = StrMgr.Instance.GetProductName(data.productID);
        descriptionTxt.text = StrMgr.Instance.GetProductDesc(data.productID);

        if (data.sale > 0) {
            saleTxt.text = data.GetSaleString();
        }
        saleObj.SetActive(data.sale > 0);

        if (data.bonus > 0) {
            bonusTxt.text = data.GetBonusString();
        }
        bonusObj.SetActive(data.bonus > 0);
        cashIconObj.SetActive(data.type == ProductType.Cash);

        // The ad and non-ad parts of the row are mutually exclusive; the currency label is hidden
        // here and shown again below only for in-app items.
        bool isAdItem = (data.type == ProductType.AD);
        objNoneAd.SetActive(!isAdItem);
        objAd.SetActive(isAdItem);
        objTimer.SetActive(isAdItem);
        objCurrency.SetActive(false);

        switch (data.type) {
            case ProductType.Inapp:
                objCurrency.SetActive(true);
                costTxt.text = ShopMenu.GetInappCostStr(StrMgr.language, data.productID);
                break;
            case ProductType.Cash:
                costTxt.text = data.cashCost.ToString();
                break;
            case ProductType.AD:
                // Sets the timer and ad parts to their correct state before the coroutine's first
                // update.
                UpdateTimer();
                myObj.SetActive(true);
                StartCoroutine(CoolTimeTimerAction());
                break;
        }
        CheckUpgradeButton();
    }

    /// <summary>
    /// For ad products the animation is started only when the button becomes enabled.
    /// </summary>
    public void CheckUpgradeButton () {
        bool isEnable = data.IsBuyButtonEnable();
        upgradeBtn.Enable = isEnable;
        if (isEnable) {
            if (data.type == ProductType.AD) {
                adAni.Play(0, true);
            }
        }
    }

    public override void Refresh () {
        SetData(data);
    }

    /// <summary>
    /// Polls every 0.2 seconds while the timer is visible and time remains. For example, 3 min 7 s
    /// shows as "3" and "07". When the loop exits, the row settles its final state and rechecks the
    /// button.
    /// </summary>
    private IEnumerator CoolTimeTimerAction () {
        TimeSpan remainTime = data.GetRemainCoolTime(DateTime.Now);
        while (objTimer.activeSelf && remainTime > TimeSpan.Zero) {
            txtMinutes.text = remainTime.Minutes.ToString();
            txtSeconds.text = remainTime.Seconds.ToString("D2");
            yield return new WaitForSeconds(0.2f);
            remainTime = data.GetRemainCoolTime(DateTime.Now);
        }
        UpdateTimer();
        CheckUpgradeButton();
    }

    /// <summary>
    /// Products 16 and 17 also need their skill or buff to be usable; per the comment, this is
    /// rechecked on each update so the list reflects availability changed elsewhere.
    /// </summary>
    public void UpdateTimer () {
        bool useable = true;
        switch (data.productID) {
            // 스킬 쿨타임 초기화
            // 무적템
            // -> 스페셜 옵션에서 실패시 상점 리스트 갱신해야해서 어쩔수 없이 업데이트시 체크해줌.
            case 16:
                useable = Manager<SkillButtonMgr>.Instance.IsUseableRefreshCooldown();
                break;
            case 17:
                useable = UserData.record.buffSmartPath.IsBuyable();
                break;
        }
        TimeSpan remainTime = data.GetRemainCoolTime(DateTime.Now);
        var timerRemain = (remainTime > TimeSpan.Zero);
        var timerFinish = (remainTime <= TimeSpan.Zero);
        objTimer.SetActive(timerRemain);
        // In each branch objAd ends up active exactly when the cooldown has run out; while time
        // remains, the else branch also rewrites the timer labels.
        if (timerFinish && useable) {
            objAd.SetActive(true);
            objTimer.SetActive(false);
        }
        else {
            objAd.SetActive(timerFinish);
            txtMinutes.text = remainTime.Minutes.ToString();
            txtSeconds.text = remainTime.Seconds.ToString("D2");
        }
    }

    public Product GetData () {
        return data;
    }
}
