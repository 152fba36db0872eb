using UnityEngine;
using System;

/// <summary>
/// 용사 한 명의 상태. type, grade, maxLevel come from the HeroInfo row of heroId; atk and maxExp
/// follow from that row and level, so a loader only sets heroId (constructor), level and curExp.
/// </summary>
public class HeroData
{
    /// <summary> 기본 치명타 확률; relic and skill bonuses are added in HeroMgr. </summary>
    const float base_critical_chance = 0.05f;

    public int heroId;
    public HeroType type;
    public HeroGrade grade;
    public int level;
    public int maxLevel;
    public string name;
    public LargeFloat curExp;
    public float attackSpeed;
    public float criticalChance;

    public TrainingData training;
    public SkillData skill;
    public WeaponData weapon;

    public DebuffSkill debuffSleep = new DebuffSkill(DebuffSkill.Type.Sleep);
    public DebuffSkill debuffAtkDown = new DebuffSkill(DebuffSkill.Type.AtkDown);
    public DebuffSkill debuffBlind = new DebuffSkill(DebuffSkill.Type.Blind);
    public DebuffSkill debuffSlienced = new DebuffSkill(DebuffSkill.Type.Silenced);

    public HeroData(int heroId)
    {
        SetInfo(HeroInfo.GetHeroInfo(heroId));
        level = 1;
        curExp = 0;
        attackSpeed = HeroInfo.GetAttackSpeed(type);
        criticalChance = base_critical_chance;

        training = new TrainingData(1);
        // 용사 순서(HeroType)와 스킬 순서(SkillType)가 같다: Flame-Bash ... Water-CriticalChance
        skill = new SkillData((SkillType)(int)type);
        // 첫 무기 id는 type + 1 (WeaponInfo: id = type + 1 + grade * 4)
        weapon = new WeaponData(WeaponInfo.GetData((int)type + 1));
    }

    void SetInfo(HeroInfo.Info info)
    {
        heroId = info.id;
        type = info.type;
        grade = info.grade;
        maxLevel = info.maxLevel;
        name = StrMgr.Instance.GetHeroName(type);
    }

    /// <summary> 레벨에 따른 용사 자체 공격력 (무기, 보너스 제외) </summary>
    public LargeFloat atk
    {
        get { return HeroInfo.GetAtk(type, grade, level); }
    }

    /// <summary> 현재 레벨을 벗어나는 데 필요한 경험치; -1 at the last GrandMaster level. </summary>
    public LargeFloat maxExp
    {
        get { return HeroInfo.GetLevelUpExp(type, grade, level); }
    }

    /// <summary> (용사 + 무기) 공격력 x 보너스, lowered by an active attack-down curse. </summary>
    public LargeFloat GetAtk()
    {
        LargeFloat total = atk + weapon.atk;
        total *= GetAtkTotalBonusRatio() * debuffAtkDown.GetValue(DateTime.Now);
        return total;
    }

    /// <summary> 유물 보너스 x 파워업 스킬 보너스 (HeroMgr.AtkRatio) </summary>
    public float GetAtkTotalBonusRatio()
    {
        return GetAtkRelicBonusRatio() * Manager<HeroMgr>.Instance.AtkRatio;
    }

    /// <summary> 전체 공격 유물 x 이 용사의 공격 유물, and the boss damage relic on a boss stage. </summary>
    public float GetAtkRelicBonusRatio()
    {
        float ratio = UserData.relic.atkRatio * UserData.relic.heroAtkRatio[(int)type];
        if (UserData.record.IsBossStage)
            ratio *= UserData.relic.bossAddDamage;
        return ratio;
    }

    /// <summary> 명중률: 1, or the blind curse's value while it lasts. </summary>
    public float GetHitRatio()
    {
        return debuffBlind.GetValue(DateTime.Now);
    }

    public bool IsSilenced()
    {
        return debuffSlienced.IsActive(DateTime.Now);
    }

    public bool IsSleep()
    {
        return debuffSleep.IsActive(DateTime.Now);
    }

    /// <summary> 마지막 등급의 마지막 레벨: no more growth. </summary>
    public bool IsLastMaxLevel()
    {
        return grade == HeroGrade.GrandMaster && level >= maxLevel;
    }

    public string GetClassName()
    {
        return StrMgr.Instance.GetHeroClassName(type, grade);
    }

    /// <summary>
    /// Adds exp and levels up while it covers maxExp. Passing the last level of a grade promotes
    /// to the next grade at level 1 (counted as a level-up too). Returns the number of level-ups.
    /// </summary>
    public int AddExp(LargeFloat exp, out bool isPromotion)
    {
        isPromotion = false;
        int levelUpCnt = 0;

        curExp += exp;
        while (!IsLastMaxLevel() && maxExp > 0 && curExp >= maxExp)
        {
            curExp -= maxExp;
            if (level >= maxLevel)
            {
                SetInfo(HeroInfo.GetNextHeroInfo(heroId));
                level = 1;
                isPromotion = true;
            }
            else
            {
                level++;
            }
            levelUpCnt++;
        }

        // 최고 레벨에서는 경험치가 쌓이지 않는다.
        if (IsLastMaxLevel())
            curExp = 0;

        return levelUpCnt;
    }

    /// <summary> 환생: 초보 1레벨로, 수련/스킬/무기도 처음으로 (bought auto training time stays). </summary>
    public void Reborn()
    {
        SetInfo(HeroInfo.GetHeroInfo(type, HeroGrade.Beginner));
        level = 1;
        curExp = 0;
        training.Reset();
        skill.Reset();
        weapon.Reset();
        debuffSleep.End();
        debuffAtkDown.End();
        debuffBlind.End();
        debuffSlienced.End();
    }
}
