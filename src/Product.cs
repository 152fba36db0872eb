/*
 * Describes one shop product parsed from a data row and, for ad-driven products, tracks when the
 * product can next be used. The constructor fills the common fields and then branches on the type
 * token: it reads a price and purchase ID for in-app items, a cooldown and any saved availability
 * time for ad items, or a price for cash items. BuyAdItem moves the availability time forward and
 * writes it to PlayerPrefs, and the constructor reads it back, so a cooldown survives a restart.
 * The button and purchasability checks combine the cooldown, the player's cash and per-product
 * buff state.
 */
using System;
using LitJson;
using UnityEngine;

public class Product {
    /// <summary>
    /// Shape of the JSON stored in PlayerPrefs for an ad product; it holds only the next time the
    /// ad may be watched.
    /// </summary>
    public struct SaveData {
        public DateTime adActiveTime;
    }

    private const string AD_TIME_SAVE_KEY_FORMAT = "AD_LAST_VIEW_TIME_{0}";
    public int productID;
    public string iconName;
    public int sale;
    public int bonus;
    public ProductType type;

    public float cashCost;
    public string inappID;
    public LargeFloat goldValue = 0;
    public TimeSpan coolTime;
    /// <summary>
    /// Earliest time the ad product can be used again; starting it at DateTime.Now means an ad
    /// product with no saved data is usable at once.
    /// </summary>
    private DateTime adActiveTime;

    /// <summary>
    /// Fields are read in this order: id, icon, bonus, sale, type token, then the type-specific
    /// fields; bonus comes before sale. For example, "10, icon, 0, 0, ad, 5" gives an ad product
    /// with a 5-minute cooldown.
    /// </summary>
    public Product(string[] argv) {
        int idx = 0;
        productID = int.Parse(argv[idx++]);
        iconName = argv[idx++];
        bonus = int.Parse(argv[idx++]);
        sale = int.Parse(argv[idx++]);
        inappID = null;
        cashCost = 0;
        coolTime = TimeSpan.Zero;
        adActiveTime = DateTime.Now;

        switch (argv[idx++]) {
            case "inapp":
                cashCost = float.Parse(argv[idx++]);
                type = ProductType.Inapp;
                // The purchase ID is the last field, so idx is not advanced.
                inappID = argv[idx];
                break;
            case "ad":
                int minCoolTime = int.Parse(argv[idx++]);
                type = ProductType.AD;
                coolTime = new TimeSpan(0, minCoolTime, 0);
                string prefKey = string.Format(AD_TIME_SAVE_KEY_FORMAT, productID);
                // A missing key returns null and IsNullOrEmpty skips it, leaving adActiveTime at
                // now.
                string jsonStr = PlayerPrefs.GetString(prefKey, null);
                if (!string.IsNullOrEmpty(jsonStr)) {
                    SaveData saveData = JsonMapper.ToObject<SaveData>(jsonStr);
                    adActiveTime = saveData.adActiveTime;
                }
                break;
            default:
                // Any type token other than "inapp" or "ad" is treated as a cash product.
                cashCost = float.Parse(argv[idx++]);
                type = ProductType.Cash;
                break;
        }
    }

    /// <summary>
    /// Returns zero once the availability time is reached; otherwise returns the gap. For example,
    /// active at 12:05 and now 12:02 gives 3 minutes.
    /// </summary>
    public TimeSpan GetRemainCoolTime (DateTime now) {
        if (now >= adActiveTime) {
            return TimeSpan.Zero;
        }
        return adActiveTime.Subtract(now);
    }

    /// <summary>
    /// Succeeds only for ad products whose cooldown has elapsed, and on success starts the next
    /// cooldown and saves it.
    /// </summary>
    public bool BuyAdItem() {
        if (type != ProductType.AD) {
            return false;
        }
        DateTime now = DateTime.Now;
        if (now < adActiveTime) {
            return false;
        }
        // For example, a 5-minute cooldown bought at 12:00 blocks further use until 12:05.
        adActiveTime = now.Add(coolTime);

        SaveData data = new SaveData();
        data.adActiveTime = this.adActiveTime;
        string prefKey = string.Format(AD_TIME_SAVE_KEY_FORMAT, productID);
        // Uses the same per-product key format the constructor reads, so the next launch restores
        // this time.
        PlayerPrefs.SetString(prefKey, JsonMapper.ToJson(data));
        return true;
    }

    public bool IsBuyableADItem() {
        if (DateTime.Now < adActiveTime) {
            return false;
        }

        // After the cooldown check, each listed id is gated by its own buff or skill state, and
        // ids not listed are never buyable.
        switch (productID) {
            case 10:
                return UserData.record.buffDoubleSpeed.IsBuyable();
            case 13:
                return UserData.record.buffAutoSkill.IsBuyable();
            case 16: // 스킬 쿨타임 초기화
                return Manager<SkillButtonMgr>.Instance.IsUseableRefreshCooldown();
            case 17: // 무적템
                return UserData.record.buffSmartPath.IsBuyable();
            default:
                return false;
        }
    }

    /// <summary>
    /// In-app items are always enabled; cash items need enough cash and then pass a per-id check;
    /// any other type is disabled.
    /// </summary>
    public bool IsBuyButtonEnable() {
        switch (type) {
            case ProductType.AD:
                return IsBuyableADItem();
            case ProductType.Inapp:
                return true;
            case ProductType.Cash:
                if (cashCost > UserData.money.Cash) {
                    return false;
                }
                switch (productID) {
                    case 1: // 유물 초기화
                        return (UserData.relic.list.Count > 0);
                    case 2: // 고용 인원 초기화
                        return UserData.heroses.IsBuyableAutoTime();
                    case 12: // 공격속도 2배
                        return UserData.record.buffDoubleSpeed.IsBuyable();
                    case 14: // 무적템
                        return UserData.record.buffSmartPath.IsBuyable();
                    case 15: // 스킬 쿨타임 초기화
                        return Manager<SkillButtonMgr>.Instance.IsUseableRefreshCooldown();
                    case 6: // 골드 상자 구매시
                        // The gold product is enabled only while no gold multiplier is active,
                        // that is, while the multiplier is 1.
                        return UserData.money.GetGoldOutputMultiplier(DateTime.Now) == 1;
                }
                return true;
        }
        return false;
    }

    public string GetSaleString() {
        return string.Format("{0}%", sale);
    }

    public string GetBonusString() {
        return string.Format("+{0} Bonus", bonus);
    }
}
