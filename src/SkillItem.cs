/*
 * Shows one row of the skill upgrade list for a hero: its icons, level, description, added values
 * and cost, and spends gold to raise the level. A tap upgrades once through OnClickUpgrade.
 * Holding the button runs UpgradeAcc, which after 0.5 s upgrades repeatedly in growing batches
 * until the button is released, gold runs short or the max level is reached. CheckUpgradeButton
 * enables the button only when the skill is below max level and enough gold is held.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkillItem : MonoBehaviour
{
    public Text         txtName;
    public Text         txtLevel;
    public Text         txtDescription;
    public Text         txtAddValue;
    public Text         txtCost;
    public Image        imgSkill;
    public Image        imgHero;
    public UpArrowFX    upArrowFx;
    public UICostCheckBtn upgradeBtn;
    public GameObject   costObj;
    public GameObject   maxLabelObj;

    private SkillData   data;
    private HeroData    heroData;
    private bool        isUpgradeMode;

    public string Name {
        set {
            txtName.text = value;
        }
    }

    public int Level {
        set {
            txtLevel.text = value.ToString();
        }
    }

    public string Description {
        set {
            txtDescription.text = value;
        }
    }

    /// <summary>
    /// value[0] is always shown; value[1] is added only when it is nonzero, so {2, 0} gives "+2"
    /// and {2, 0.5} gives "+2, +0.5".
    /// </summary>
    public float[] AddValue {
        set {
            string val1 = value[1] == 0 ? null : string.Format(", +{0}", value[1].ToString());
            txtAddValue.text = string.Format ( "+{0}{1}", value[0].ToString(), val1 );
        }
    }

    /// <summary>
    /// A cost of -1 shows the max label in place of a price.
    /// </summary>
    public LargeFloat Cost {
        set {
            if (value == -1) {
                maxLabelObj.SetActive(true);
                costObj.SetActive(false);
            } else {
                maxLabelObj.SetActive(false);
                costObj.SetActive(true);
                txtCost.text = value.ToString();
            }
        }
    }

    public Sprite SkillImg {
        set {
            imgSkill.overrideSprite = value;
        }
    }

    public Sprite HeroImg {
        set {
            imgHero.overrideSprite = value;
        }
    }

    public void SetData(HeroData heroData) {
        this.heroData = heroData;
        data = heroData.skill;

        HeroImg = Manager<SpriteMgr>.Instance.GetHeroIcon(heroData.type, heroData.grade);
        SkillImg = Manager<SpriteMgr>.Instance.GetSkillIcon(heroData.type.ToString());
        Level = data.level;
        Name = data.name;
        Description = data.Description;
        Cost = data.upgradeCost;

        AddValue = SkillInfo.GetAddValues(data.type, data.level);

        upArrowFx.Init();
        CheckUpgradeButton();
    }

    public void RefreshFace() {
        HeroImg = Manager<SpriteMgr>.Instance.GetHeroIcon(heroData.type, heroData.grade);
    }

    public void OnClickUpgrade() {
        if (UserData.money.Gold < data.upgradeCost) {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_GOLD);
            return;
        }
        // The cost is read before LevelUp because LevelUp replaces upgradeCost with the next
        // level's cost. Gold is only taken once LevelUp has succeeded.
        LargeFloat   upgradeCost = data.upgradeCost;
        if ( ! data.LevelUp() ) {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MAX_LEVEL);
            return;
        }
        UserData.money.AddGold(-upgradeCost);
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;

        Level = data.level;
        Description = data.Description;
        Cost = data.upgradeCost;
        upArrowFx.Play();

        AddValue = SkillInfo.GetAddValues(data.type, data.level);
    }

    /// <summary>
    /// Raises the level up to cnt times and stops at the first lack of gold or at max level,
    /// returning false. In that case the texts and the gold display are refreshed first, so partial
    /// progress still shows; the arrow effect only plays when all cnt levels are done.
    /// </summary>
    private bool Upgrade(int cnt) {
        for (int i = 0; i < cnt; ++i) {
            LargeFloat upgradeCost = data.upgradeCost;

            if (UserData.money.Gold < upgradeCost) {
                Level = data.level;
                Description = data.Description;
                Cost = data.upgradeCost;
                Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
                return false;
            } else if ( ! data.LevelUp() ) {
                Level = data.level;
                Description = data.Description;
                Cost = data.upgradeCost;
                Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
                return false;
            }
            UserData.money.AddGold(-upgradeCost);
        }

        Level = data.level;
        Description = data.Description;
        Cost = data.upgradeCost;
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
        upArrowFx.Play();
        return true;
    }

    public void UpgradeButtonDown() {
        isUpgradeMode = true;
        StartCoroutine("UpgradeAcc");
    }

    public void UpgradeButtonUp() {
        isUpgradeMode = false;
        StopCoroutine("UpgradeAcc");
    }

    /// <summary>
    /// The speed starts at 1, gains 5 per second of fixed time and is capped at 50, and each batch
    /// is floor(speed) levels. With a fixedDeltaTime of 0.02, the speed rises by 0.1 per step, so
    /// batches reach 2 after 10 steps and 50 after about 9.8 s.
    /// </summary>
    private IEnumerator UpgradeAcc() {
        yield return new WaitForSeconds(0.5f);

        float upgradeSpeed      = 1.0f;
        float acc               = 5.0f;
        float maxSpeed          = 50.0f;
        int   onetimeUpgrade    = 1;

        while(isUpgradeMode) {
            if ( ! Upgrade(onetimeUpgrade) ) {
                break;
            }

            yield return new WaitForFixedUpdate();

            if (upgradeSpeed < maxSpeed) {
                upgradeSpeed += acc * Time.fixedDeltaTime;
                if (upgradeSpeed > maxSpeed) {
                    upgradeSpeed = maxSpeed;
                }
            }
            onetimeUpgrade = Mathf.FloorToInt(upgradeSpeed);
        }

        // Also cleared when the loop ended because an upgrade failed.
        isUpgradeMode = false;
    }

    public void CheckUpgradeButton() {
        upgradeBtn.Enable = !data.IsMaxLevel && UserData.money.Gold >= data.upgradeCost;
    }
}
