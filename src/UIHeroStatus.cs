/*
 * Fills a hero status panel. Init spawns the hero model under the panel and wires the debuff icons
 * to the hero index and the info popup's description handler. SetData then writes the level, class
 * name, skill level, attack figures, weapon attack, relic bonus and type icon, and turns on an
 * icon for each debuff active right now. Init must run before SetData, which uses the spawned
 * model's animation controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroStatus : MonoBehaviour
{
    private const string HERO_ATK_FORMAT = "{0}(<color=#98FF01FF>+{1}</color>)";
    private const string STR_BONSU_RATIO = "{0}%";

    public HeroClass grade;
    public GameObject heroPrefab;
    private HeroAniCtrl heroAni;
    public Text txtLevel;
    public Text txtClassName;
    public Text txtSkillLevel;
    public Text txtHeroATK;
    public Text txtWeaponATK;
    public Text txtReclicBonus;
    public Text txtTotalAtk;
    public Image typeIcon;

    public Sprite[] icons;
    public DebuffIconBtnMgr debuffIcon;
    private Transform myTrans;

    public void Init(int heroIndex, HeroInfoPopup heroInfo)
    {
        myTrans = transform;
        Transform heroTr = Instantiate(heroPrefab).transform;
        heroTr.SetParent(myTrans);
        // The model is placed 130 units above the panel's origin.
        heroTr.localPosition = new Vector3(0, 130, 0);
        heroAni = heroTr.GetComponent<HeroAniCtrl>();

        debuffIcon.Init(heroIndex, heroInfo.PopStDescription);
    }

	public void SetData(HeroData data)
    {
        grade.Grade = data.grade;
        heroAni.Init(data);
        txtLevel.text = data.level.ToString();
        txtClassName.text = StrMgr.Instance.GetHeroClassName(data.type, data.grade);
        txtSkillLevel.text = data.skill.level.ToString();
        // The bonus ratios are multipliers, so subtracting 1 leaves only the extra part: 1.25
        // becomes 0.25, and the green bonus shows a quarter of the base attack.
        float atkBonus = data.GetAtkTotalBonusRatio() - 1;
        float relicBonus = data.GetAtkRelicBonusRatio() - 1;
        txtHeroATK.text = string.Format(HERO_ATK_FORMAT, data.atk.ToIntString(), (atkBonus * data.atk).ToIntString());
        txtWeaponATK.text = data.weapon.atk.ToString();
        // The ratio is turned into a percentage, so a relic ratio of 1.5 is shown as 50%.
        txtReclicBonus.text = string.Format(STR_BONSU_RATIO, relicBonus * 100);
        txtTotalAtk.text = data.GetAtk().ToIntString();
        // icons is indexed by the hero type's enum value, so its order must follow that enum.
        typeIcon.overrideSprite = icons[(int)data.type];
        {
            System.DateTime now = System.DateTime.Now;
            // All icons are cleared first, and each debuff is then checked against the same
            // moment, now.
            debuffIcon.Off();

            if (data.debuffAtkDown.IsActive(now))
            {
                debuffIcon.On(data.debuffAtkDown);
            }
            if (data.debuffSlienced.IsActive(now))
            {
                debuffIcon.On(data.debuffSlienced);
            }
            if (data.debuffBlind.IsActive(now))
            {
                debuffIcon.On(data.debuffBlind);
            }
            if (data.debuffSleep.IsActive(now))
            {
                debuffIcon.On(data.debuffSleep);
            }
        }
    }
}
