/*
 * Drives one weapon row of the upgrade screen: SetData binds a HeroData and its WeaponData, and
 * the write-only properties push values into the Text and Image widgets. Upgrades come either from
 * a single click, or from holding the button, where UpgradeButtonDown starts the UpgradeAcc
 * coroutine that calls Upgrade in batches that grow each physics step until UpgradeButtonUp clears
 * isUpgradeMode. Each level-up spends the price read before it, then gold, labels and the button
 * state are refreshed. While the weapon tutorial is active, both entry points only advance the
 * tutorial at step 5 and otherwise return.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class WeaponItem : MonoBehaviour
{
    public string Name{set{txtName.text = value;}}
    public int Level{set{txtLevel.text = value.ToString();}}
    public LargeFloat Atk{set{txtDescription.text = value.ToString();}}
    public LargeFloat AddValue
    {set
        {
            // A value of -1 clears the label instead of showing a bonus.
            if(value == -1)
            {
                txtAddValue.text = null;
            }
            else
            {
                txtAddValue.text = string.Format("+{0}", value.ToString());
            }
        }
    }
    /// <summary>
    /// Setting -1 swaps the price for the max label; the getter returns the last value set, which
    /// CheckUpgradeBtn and OnClickUpgrade compare with gold.
    /// </summary>
    public LargeFloat Cost
    {
        get{return upgradeCost;}
        set
        {
            upgradeCost = value;
            if(value == -1)
            {
                maxLabelObj.SetActive(true);
                costObj.SetActive(false);
            }
            else
            {
                maxLabelObj.SetActive(false);
                costObj.SetActive(true);
                txtCost.text = value.ToString();
            }
        }
    }
    public Sprite WeaponImg{set{imgWeapon.overrideSprite = value;}}
    public Sprite HeroImg{set{imgHero.overrideSprite = value;}}

    public Text txtName;
    public Text txtLevel;
    public Text txtDescription;
    public Text txtAddValue;
    public Text txtCost;
    public Image imgWeapon;
    public Image imgHero;
    public UpArrowFX upArrowFx;
    public UICostCheckBtn upgradeBtn;
    public GameObject costObj;
    public GameObject maxLabelObj;

    LargeFloat upgradeCost;
    /// <summary>
    /// WeaponData is a class, so this is the hero's own weapon object and level-ups here change the
    /// hero's weapon.
    /// </summary>
    WeaponData data;
    HeroData heroData;

    /// <summary>
    /// Must run before any upgrade or check, since the other methods read data and heroData.
    /// </summary>
    public void SetData(HeroData heroData)
    {
        this.heroData = heroData;
        data = heroData.weapon;
        Name = data.name;
        Level = data.level;
        Atk = data.atk;
        WeaponImg = Manager<SpriteMgr>.Instance.GetWeaponIcon(data.iconName);
        AddValue = WeaponInfo.GetAddAtk(data.id, data.level);
        Cost = data.GetUpgradeCost();
        HeroImg = Manager<SpriteMgr>.Instance.GetHeroIcon(heroData.type, heroData.grade);
        upArrowFx.Init();
        CheckUpgradeBtn();
    }

    /// <summary>
    /// Reloads only the hero portrait, using the hero's current type and grade.
    /// </summary>
    public void RefreshFace()
    {
        HeroImg = Manager<SpriteMgr>.Instance.GetHeroIcon(heroData.type, heroData.grade);
    }

    /// <summary>
    /// Enabled only when the weapon can still level up or promote and gold covers the stored Cost.
    /// </summary>
    public void CheckUpgradeBtn()
    {
        upgradeBtn.Enable = data.isUpgradeable() && UserData.money.Gold >=Cost;
    }

    public void OnClickUpgrade()
    {
        if(Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.Weapon)
        {
            if(Manager<TutorialMgr>.Instance.Step == 5)
            {
                Manager<TutorialMgr>.Instance.OnClickTouchObj();
            }
            return;
        }

        if(Cost > UserData.money.Gold)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_GOLD);
            return;
        }

        bool isPromotion;
        // The id from before LevelUp is kept so the promotion popup can show the old weapon.
        int beforeID = data.id;

        // LevelUp changes data before any gold is spent; it fails only at the final cap, and then
        // no gold is taken.
        if(!data.LevelUp(out isPromotion))
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MAX_LEVEL);
            return;
        }

        Manager<AudioManager>.Instance.Play("Btn/fx_weapon_upgrade");
        
        // Cost still holds the price of the level just bought, because it is reassigned only
        // below.
        UserData.money.AddGold(-Cost);

        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;


        if(isPromotion)
        {
            WeaponImg = Manager<SpriteMgr>.Instance.GetWeaponIcon(data.iconName);
            Name = data.name;
            PromotionPopup(beforeID);
            AchiveCheck();
        }

        Level = data.level;
        Atk = data.atk;
        AddValue = WeaponInfo.GetAddAtk(data.id, data.level);
        Cost = data.GetUpgradeCost();
        // The gold change above rechecked the button with the old price.
        CheckUpgradeBtn();
        upArrowFx.Play();
    }

    /// <summary>
    /// Unlocks each WEAPON_UPGRADE_n achievement whose n is at or below the weapon's grade; for
    /// example, grade 12 unlocks the 5 and 10 keys. Enum.Parse throws if a named key is not in
    /// AchievementKey.
    /// </summary>
    private void AchiveCheck()
    {
        int[] promoLevels = new int[] { 5, 10, 15, 20 };
        string format = "WEAPON_UPGRADE_{0}";

        for(int i = 0; i < promoLevels.Length; i++)
        {
            AchievementKey key = (AchievementKey)System.Enum.Parse(typeof(AchievementKey), string.Format(format, promoLevels[i]));
            if(WeaponInfo.GetGrade(data.id) >= promoLevels[i])
            {
                Manager<AchieveMgr>.Instance.UnlockAchievement(key);
            }
        }
    }

    /// <summary>
    /// Rebuilds the previous weapon at its cap level so the popup can compare it with the current
    /// data.
    /// </summary>
    private void PromotionPopup(int beforeWeaponID)
    {
        WeaponData before = new WeaponData(WeaponInfo.GetData(beforeWeaponID));
        before.level = before.maxLevel;
        before.atk = WeaponInfo.GetAtk(beforeWeaponID, before.level);

        Manager<EventMgr>.Instance.PlayWeaponPromotion(before, data);
    }

    /// <summary>
    /// Tries cnt level-ups, stopping early when gold runs short or LevelUp refuses, and redraws the
    /// row once after the loop. Returns true only when all cnt succeeded, which keeps the hold loop
    /// going.
    /// </summary>
    private bool Upgrade(int cnt, out int promotionCnt)
    {
        bool isPromotion = false;
        int upgradeCnt = 0;
        promotionCnt = 0;

        for(int i = 0; i < cnt; i++)
        {
            // Read on each pass because the price depends on the level, which each pass changes.
            LargeFloat upgradeCost = data.GetUpgradeCost();

            if(UserData.money.Gold < upgradeCost)
            {
                break;
            }

            bool _isPromotion;

            if(!data.LevelUp(out _isPromotion))
            {
                break;
            }

            upgradeCnt++;
            UserData.money.AddGold(-upgradeCost);
                    
            if(_isPromotion)
            {
                isPromotion = true;
                promotionCnt++;
            }
        }

        if(isPromotion)
        {
            WeaponImg = Manager<SpriteMgr>.Instance.GetWeaponIcon(data.iconName);
            Name = data.name;
        }
        
        Level = data.level;
        Atk = data.atk;
        AddValue = WeaponInfo.GetAddAtk(data.id, data.level);
        Cost = data.GetUpgradeCost();
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
        
        upArrowFx.Play(); 

        return upgradeCnt == cnt;
    }

    /// <summary>
    /// isUpgradeMode links the button events to the coroutine; lastGrade is the grade when the hold
    /// began and is compared at release.
    /// </summary>
    bool isUpgradeMode = false;
    int lastGrade = -1;

    public void UpgradeButtonDown()
    {
        if(Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.Weapon)
        {
            if(Manager<TutorialMgr>.Instance.Step == 5)
            {
                Manager<TutorialMgr>.Instance.OnClickTouchObj();
            }
            return;
        }

        lastGrade = WeaponInfo.GetGrade(data.id);

        isUpgradeMode = true;
        // A coroutine of an earlier hold that still waits is stopped by the name it was started with.
        StopCoroutine("UpgradeAcc");
        StartCoroutine("UpgradeAcc");
    }

    public void UpgradeButtonUp()
    {
        // The hold's loop ends by itself at its next step, and then shows the promotion popup.
        isUpgradeMode = false;

        // Achievements are rechecked only if the grade changed during the hold.
        int nextGrade = WeaponInfo.GetGrade(data.id);
        if(nextGrade != lastGrade)
        {
            lastGrade = nextGrade;
            AchiveCheck();
        }

    }

    /// <summary>
    /// After a 0.5 s delay, upgrades in batches: speed starts at 1 and gains 10 per second of fixed
    /// time up to 100, and each batch is its floor. With a 0.02 s fixed step, speed rises by 0.2
    /// per step, so batches reach about 2 after five steps.
    /// </summary>
    private IEnumerator UpgradeAcc()
    {
        yield return new WaitForSeconds(0.5f);

        float upgradeSpeed = 1f;
        float acc = 10f;
        float maxSpeed = 100f;

        int onetimeUpgrade = 1;
        int totalPromotionCnt = 0;
        // The id at the start of the hold is the one the popup shows as the old weapon, even after
        // several promotions.
        int weaponID = data.id;

        while(isUpgradeMode)
        {
            int promotionCnt;

            // A short batch still adds its promotions before the loop ends.
            if(!Upgrade(onetimeUpgrade, out promotionCnt))
            {
                totalPromotionCnt += promotionCnt;
                break;
            }
            else
            {
                totalPromotionCnt += promotionCnt;
            }

            yield return new WaitForFixedUpdate();

            if(upgradeSpeed < maxSpeed)
            {
                upgradeSpeed += acc * Time.fixedDeltaTime;

                if(upgradeSpeed > maxSpeed)
                {
                    upgradeSpeed = maxSpeed;
                }
            }

            onetimeUpgrade = Mathf.FloorToInt(upgradeSpeed);
        }
        
        // Shows one popup for the whole hold, after release or after upgrading stops.
        if(totalPromotionCnt > 0)
        {
            PromotionPopup(weaponID);
        }

        // Cleared here too, so a loop stopped by gold or the cap leaves the mode off.
        isUpgradeMode = false;
    }
}
