/*
 * Runs the shop screen. Start builds the product list from a tab-separated text asset and passes
 * it to the base list control. While the screen is enabled, it keeps the gold, star and cash
 * counters in sync through display callbacks, which are added in OnEnable and removed in
 * OnDisable. A buy click passes through IsBuyButtonEnable and CostCheck, which charges cash, plays
 * a video ad or starts an in-app purchase. The click then applies the per-id effect, refreshes the
 * row and saves locally. In-app purchases instead finish later in PuchaseResult, which uses the
 * product ID stored in buyID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : DynamicCanvasCtrl<Product> {
    public UICounter counterGold;
    public Text counterStar;
    public Text counterCash;

    /// <summary>
    /// Price strings to display for the in-app items, one array per language, in the slot order
    /// given by costIndex.
    /// </summary>
    private static readonly Dictionary<SystemLanguage, string[]> costDic 
        = new Dictionary<SystemLanguage, string[]>();

    /// <summary>
    /// Maps in-app product ids to price slots: 7 to 0, 8 to 1 and 9 to 2.
    /// </summary>
    private static readonly Dictionary<int, int> costIndex = new Dictionary<int, int>() {
        {7, 0},
        {8, 1},
        {9, 2}
    };

	/// <summary>
	/// For example, English with id 8 uses slot 1 and gives "4.99". The dictionary indexers throw
	/// KeyNotFoundException for a language or id that is not in the tables.
	/// </summary>
	public static string GetInappCostStr(SystemLanguage lang, int productID) {
		return costDic[lang][costIndex[productID]];
	}

	static ShopMenu() {
		// Korean
		costDic.Add(SystemLanguage.Korean, new string[3]{"1,000", "4,900", "9,900"});
		// Thai
		costDic.Add(SystemLanguage.Thai, new string[3]{"29.99", "149.99", "299.99"});
		// English
		costDic.Add(SystemLanguage.English, new string[3]{"0.99", "4.99", "9.99"});
		// Japanese
		costDic.Add(SystemLanguage.Japanese, new string[3]{"120", "600", "1,200"});
		// Portuguese
		costDic.Add(SystemLanguage.Portuguese, new string[3]{"0.99", "4.99", "9.99"});
		// Russia
		costDic.Add(SystemLanguage.Russian, new string[3]{"69.99", "349.99", "699.99"});
		// Spanish
		costDic.Add(SystemLanguage.Spanish, new string[3]{"0.99", "4.99", "9.99"});
        // Traditional Chinese
        costDic.Add(SystemLanguage.ChineseTraditional, new string[3]{"30", "138.88", "288.88"});
	}

    private void Start() {
        List<Product> dataList = new List<Product>();

        TextAsset bindData = Resources.Load<TextAsset>("GameData/ShopProduct");
        string[] textLine = bindData.text.Split('\n');
        // Splitting on '\r' as well as '\t' leaves a trailing carriage return as an empty last
        // field, which Product never reads because it reads only leading fields.
        char[] charSeperators = new char[] { '\r', '\t' };
        for (int i = 1; i < textLine.Length; ++i) {
            string[] allString = textLine[i].Split(charSeperators);
            dataList.Add(new Product(allString));
        }
        Init(dataList);
    }

    /// <summary>
    /// The counters are set directly here because the callbacks fire only on later changes. The BGM
    /// and FX locks are set, and OnDisable releases them.
    /// </summary>
    private void OnEnable () {
        InitLabel();
        GameMgr gameMgr = Manager<GameMgr>.Instance;
        gameMgr.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, UpdateGold);
        gameMgr.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Star, UpdateStar);
        gameMgr.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Cash, UpdateCash);

        Manager<AudioManager>.Instance.PlayBGM("bgm_shop");
        Manager<AudioManager>.Instance.SetBGMLock(true);
        Manager<AudioManager>.Instance.SetFXLock(true);
    }

    /// <summary>
    /// Removes exactly the callbacks added in OnEnable, then restores the current stage's music.
    /// </summary>
    private void OnDisable() {
        GameMgr gameMgr = Manager<GameMgr>.Instance;
        gameMgr.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, UpdateGold);
        gameMgr.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Star, UpdateStar);
        gameMgr.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Cash, UpdateCash);

        Manager<AudioManager>.Instance.SetBGMLock(false);
        Manager<AudioManager>.Instance.SetFXLock(false);
        Manager<AudioManager>.Instance.PlayBGM(Manager<StageMgr>.Instance.BgmName);
    }

    private void InitLabel() {
        counterGold.InitValue(UserData.money.Gold);
        counterStar.text = UserData.money.Star.ToIntString();
        counterCash.text = UserData.money.Cash.ToInt().ToString("#,#0");
    }
    
    private void UpdateGold () {
        counterGold.Val = UserData.money.Gold;
    }
    
    private void UpdateStar () {
        counterStar.text = UserData.money.Star.ToIntString();
    }
    
    /// <summary>
    /// Format "#,#0" groups digits; for example 12345 becomes "12,345". Every visible row rechecks
    /// its button, because affordability and buff state can change with any purchase.
    /// </summary>
    private void UpdateCash () {
        counterCash.text = UserData.money.Cash.ToInt().ToString("#,#0");
        // Keys are copied into an array before iterating, and each visible row is looked up by
        // key.
        int[] keys = new int[visiableItemList.Count];
        visiableItemList.Keys.CopyTo(keys, 0);
        for (int i = 0; i < keys.Length; i++) {
            visiableItemList[keys[i]].GetComponent<ShopItem>().CheckUpgradeButton();
        }
    }

    /// <summary>
    /// The purchase entry point for a row's buy button. The row's Product drives the flow: a gate
    /// check, the cost step, the per-id effect, then a row refresh and a local save.
    /// </summary>
    public void OnClickBuyBtn(GameObject itemObj) {
        ShopItem shopItem = itemObj.GetComponent<ShopItem>();
		Product product = shopItem.GetData ();
        // Any reason the button is disabled, including lack of cash, is reported with the cooldown
        // message.
        if (! product.IsBuyButtonEnable()) {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_COOLTIME);
            return;
        }
        // CostCheck returns false for in-app items even when the purchase starts, so in-app
        // rewards never pass through this switch.
        if (CostCheck(product)) {
            switch (product.productID) {
                case 1: // 유물 초기화
                    UserData.relic.ResetRelic();
                    Manager<GameMgr>.Instance.display.Star = UserData.money.Star;
                    RelicNMixtureMenu.Instance.ReloadRelic();
                    break;
                case 2: // 고용 인원 초기화
                    UserData.heroses.BuyAutoTime(new TimeSpan (3, 0, 0));
                    Manager<SaveNLoader>.Instance.SendLogFirstBuy(
                        AnalyticsEventData.EventType.FIRST_BUY_AUTOTRAINING);
                    break;
                case 3: // 고용 인원 2배 증가 횟수 추가
                    bool doubleSuccess = UserData.heroses.BuyAutoTrainingDoubleTimes(DateTime.Now);
                    // When doubling fails, the product's cash cost is added back, refunding the
                    // charge CostCheck just took.
                    if (!doubleSuccess) {
                        // 최대로 늘리지 못했다면 젬 보상 지급
                        UserData.money.AddCash(product.cashCost);
                        Manager<GameMgr>.Instance.display.Cash = UserData.money.Cash;
                    }
                    break;
                case 6: // 골드 획득량 3배
                    UserData.money.BuyGoldMultiplier(new TimeSpan(3, 0, 0));
                    Manager<GameMgr>.Instance.display.buffTimerMgr.On(BuffSkillType.GoldOutput, 
                        0, UserData.money.GoldMultipleEndTime, null);
                    // Called after effects that change cash or buff availability, so that every
                    // visible row's button state is rechecked.
                    UpdateCash();
                    Manager<SaveNLoader>.Instance.SendLogFirstBuy(
                        AnalyticsEventData.EventType.FIRST_BUY_GOLDBOOSTER);
                    break;
                case 10: // 공격속도2배(광고)
                    Manager<GameMgr>.Instance.BuyDoubleSpeed(0, new TimeSpan(0, 5, 0));
                    UpdateCash();
                    // 로그
                    var saveData = Manager<SaveNLoader>.Instance;
                    var record = UserData.record;
                    saveData.SendLogSpeedADCount(++record.adCountSpeed);
                    break;
                case 12: // 공격속도2배(캐쉬)
                    Manager<GameMgr>.Instance.BuyDoubleSpeed(1, new TimeSpan(0, 15, 0));
                    Manager<SaveNLoader>.Instance.SendLogFirstBuy(
                        AnalyticsEventData.EventType.FIRST_BUY_ATTACKSPEED);
                    UpdateCash();
                    break;
                case 15: // 스킬 쿨타임 초기화
                    Manager<SkillButtonMgr>.Instance.RefreshCooldown();
                    UpdateCash();
                    break;
                case 16: // 스킬 쿨타임 초기화(광고)
                    Manager<SkillButtonMgr>.Instance.RefreshCooldown();
                    break;
                case 14: // 무적템 캐쉬
                    Manager<GameMgr>.Instance.BuySmartPath(new TimeSpan(0, 30, 0));
                    UpdateCash();
                    break;
                case 17: // 무적템 광고
                    Manager<GameMgr>.Instance.BuySmartPath(new TimeSpan(0, 10, 0));
                    break;
                case 18: // 아이템 상자
                    UserData.record.AddShopItemCount(18, 1);
                    UpdateCash();
                    break;
            }

            // Refreshing rebinds the row, which redraws the new cooldown or count before the state
            // is saved.
            shopItem.Refresh();
            Manager<SaveNLoader>.Instance.SaveToLocalDrive();
        }
    }

    /// <summary>
    /// Returns true only when the product has been paid for: its cash was deducted, or a video ad
    /// was shown and the cooldown started. It prints the reason whenever it returns false.
    /// </summary>
    private bool CostCheck (Product product) {
        // 인앱결제 아이템
        if (product.type == ProductType.Inapp) {
            return InappCheck(product.inappID);
        }
        // 광고 재생 아이템
        if (product.type == ProductType.AD) {
            // 시도하는 순간 쿨타임이 돈다는 조건 으로 파괴됨..
            if (product.IsBuyableADItem()) {
                // 동영상 광고 못보면 구매하지 못함.
                if (false == Manager<ADPlayMgr>.Instance.ShowVideoAD(false)) {
                    // If the video ad cannot be shown, nothing is charged and no cooldown starts.
                    Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_AD_ORING_01);
                    Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_AD_ORING_02);
                    return false;
                }

                // Starts and saves the ad cooldown; this returns false if the product is not an ad
                // product or is still cooling.
                return product.BuyAdItem();
            }
            else {
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_COOLTIME);
                return false;
            }
        }
        // 캐쉬 구매
        if ((LargeFloat)product.cashCost <= UserData.money.Cash) {
            // 공격속도 2배 구매시 
            if (product.productID >= 10 && product.productID <= 12) {
                // Ids 10 to 12 also need the speed buff to be buyable before any cash is taken.
                if (UserData.record.buffDoubleSpeed.IsBuyable() == false) {
                    Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_COOLTIME);
                    return false;
                }
            }
            // The gold product is refused while the multiplier is already 3, before any cash is
            // deducted.
            if (product.productID == 6) {
                // 골드 상자 구매시
                if (UserData.money.GetGoldOutputMultiplier(DateTime.Now) == 3) {
                    // 이미 3배일 시, 구매 불가능.
                    Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_COOLTIME);
                    return false;
                }
            }
            // Cash is deducted by adding the negative cost, then pushed to the on-screen display.
            UserData.money.AddCash(-product.cashCost);
            Manager<GameMgr>.Instance.display.Cash = UserData.money.Cash;
            return true;
        }
        Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_CASH);
        return false;
    }

    private string buyID;

    
    // 인앱 구매 진행
    private bool InappCheck(string inappID) {
        // Keeps the purchase ID so the asynchronous result callback knows which product was
        // bought.
        buyID = inappID;
        DRARIRAInapp.Instance.PurchaseProduct(true, inappID, PuchaseResult);
        // Always false: the reward arrives through PuchaseResult, so OnClickBuyBtn applies no
        // effect for in-app items.
        return false;
    }

    private void PuchaseResult(bool result) {
        if (false == result) {
            return;
        }
        // Each known purchase ID grants its fixed cash amount; an unknown ID grants nothing but
        // still reaches the save and achievement steps below.
        switch (buyID)
        {
            case "hh_cash_300":
                UserData.money.AddCash(300);
                Manager<SaveNLoader>.Instance.SendLogFirstBuy(
                    AnalyticsEventData.EventType.FIRST_BUY_JEWELRY_1);
                break;
            case "hh_cash_1650":
                UserData.money.AddCash(1650);
                Manager<SaveNLoader>.Instance.SendLogFirstBuy(
                    AnalyticsEventData.EventType.FIRST_BUY_JEWELRY_2);
                break;
            case "hh_cash_3350":
                UserData.money.AddCash(3350);
                Manager<SaveNLoader>.Instance.SendLogFirstBuy(
                    AnalyticsEventData.EventType.FIRST_BUY_JEWELRY_3);
                break;
        }

        // After a successful result, the display, the local save and PlayerPrefs are all updated,
        // and the in-app achievement is unlocked.
        Manager<GameMgr>.Instance.display.Cash = UserData.money.Cash;
        Manager<SaveNLoader>.Instance.SaveToLocalDrive();
        PlayerPrefs.Save();
        Manager<AchieveMgr>.Instance.UnlockAchievement(AchievementKey.BUY_IN_APP);
    }
}
