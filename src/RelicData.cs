/*
 * Tracks the relics a player owns, the ID offered for the next purchase, and the gameplay
 * multipliers those relics produce, and computes the star reward for rebirth. Buying, levelling,
 * changing or deduplicating relics updates the list and then rewrites multiplier fields through
 * UpdateRelicValue, which maps each relic ID to one field. Each relic ID overwrites its field
 * instead of adding to it, so one relic per ID is assumed; CehckDuplication restores that by
 * refunding extra copies. The next offered ID is drawn from IDs not yet owned, and a purchase or
 * change that leaves twenty relics sets it to -1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class RelicData
{
    /// <summary>
    /// Owned relics in purchase order; buying stops at twenty.
    /// </summary>
    public List<Relic> list;
    /// <summary>
    /// ID of the relic the next purchase or change will create, or -1 when no more can be bought.
    /// </summary>
    int nextRelicID;

    public int NextRelicID { get { return nextRelicID; } }
    public int Count { get { return list.Count; } }
    
    /// <summary>
    /// Cooldown multipliers per skill slot, written by relic IDs 1 to 4; 1 means no reduction.
    /// </summary>
    public float[]skillCooldown;
    /// <summary>
    /// This field and criticalDamage hold fractions, not percents: a relic Value of 5 gives 0.05.
    /// </summary>
    public float criticalChance;
    public float criticalDamage;

    public float atkRatio;
    /// <summary>
    /// Attack multipliers per hero slot, written by relic IDs 8 to 11.
    /// </summary>
    public float[] heroAtkRatio;

    public float goldOutput;
    public float goldCooldown;
    public float goldUpgradeCost;
    public float dropGold;

    public float trainingUpgradeCost;
    public float trainingCooldown; 
    public float trainingExp;

    /// <summary>
    /// Set directly from the relic Value, so its neutral value is 0 rather than 1.
    /// </summary>
    public float bossAddTime;
    public float bossAddDamage;

    /// <summary>
    /// Rebirth opens at floor 10, which is also the floor that maps to the first stage bonus entry.
    /// </summary>
    public bool IsRebronAble { get { return UserData.record.currentFloor >= 10; } }

    public RelicData()
    {

        var len = 4;

        // The list must exist before GetRelicGacha runs, because that method reads list.Count to
        // skip owned IDs.
        list = new List<Relic>();
        nextRelicID = GetRelicGacha();

        skillCooldown = new float[len];
        criticalChance = 0.0f;
        criticalDamage = 0.0f;

        atkRatio = 1.0f;       
        heroAtkRatio = new float[len];

        goldOutput = 1.0f;
        goldCooldown = 1.0f;
        goldUpgradeCost = 1.0f;
        dropGold = 1.0f;

        trainingUpgradeCost = 1.0f;
        trainingCooldown = 1.0f;
        trainingExp = 1.0f;

        bossAddTime = 0.0f;
        bossAddDamage = 1.0f;

        // Every slot starts at 1, the neutral value until a relic overwrites it.
        for (int i = 0; i < len; i++)
        {
            skillCooldown[i] = 1.0f;
            heroAtkRatio[i] = 1.0f;
        }
    }

    /// <summary>
    /// Nothing here checks the ID against owned relics; CehckDuplication draws a new ID if it
    /// matches one.
    /// </summary>
    public void SetNextRelicID(int id) { nextRelicID = id; } 


    /// <summary>
    /// Sums the weapon grades of the first four heroes, raises the sum to the power 12.5 and scales
    /// by 2e-17. For a total grade of 40 that is about 1.06e20 × 2e-17 ≈ 2122 before ToInt.
    /// </summary>
    public int GetWeaponGradeBonus()
    {
        int totalGrade = 0;

        for (int i = 0; i < 4; i++)
        {
            totalGrade += UserData.heroses.list[i].weapon.GetGrade();
        }

        LargeFloat rst = totalGrade;
        // Starting from the total itself, eleven more multiplications give total^12; the next line
        // multiplies in the square root.
        for (int i = 0; i < 11; i++) rst *= totalGrade;
        rst *= Mathf.Pow(totalGrade, 0.5f);
        rst *= (LargeFloat)"2e-17"; 
        return rst.ToInt(); 
    }

    static readonly int[] hero_grade_bonus = new int[] { 10, 20, 30, 60, 90, 120, 170, 220, 270, 320, 720, 1120, 1520 };

    /// <summary>
    /// The total hero grade indexes the table directly, so it must stay between 0 and 12.
    /// </summary>
    public LargeFloat GetHeroGradeBonus()
    {
        var grade = UserData.heroses.GetTotalGrade();
        return hero_grade_bonus[grade];  
    }

    static readonly LargeFloat[] hero_level_bonus = new LargeFloat[]
    {
        0, 5, 15, 25, 35, 45, 55, 65, 75, 85,
        95, 125, 155, 185, 215, 245, 275, 305, 335, 365,
        395, 445, 495, 545, 595, 645, 695, 745, 795, 845,
        895, 1095, 1295, 1495, 1695, 1895, 2095, 2295, 2495, 2695,
        2895
    };
    public LargeFloat GetHeroLevelBonus()
    {
        // Every ten total hero levels move one entry along, clamped to the last entry: a total of
        // 125 gives index 12 and 155 points.
        var index = Mathf.Clamp(UserData.heroses.GetTotalLevel() / 10, 0, hero_level_bonus.Length - 1);
        return hero_level_bonus[index]; 
    }

    static readonly LargeFloat[] stage_reborn_bonus = new LargeFloat[]
    {
        10, 20, 30, 40, 50, 60, 90, 120, 150, 180,
        210, 260, 310, 360, 410, 460, 560, 960, 1360, 1760,
        2160, 3160, 4660
    };
    public LargeFloat GetStageBonus()
    {
        if (!IsRebronAble) return 0;
        // Floor 10 maps to index 0 (10 points), floor 25 to index 15 (460 points), and floor 32 or
        // higher stays on the last entry, 4660.
        var index = Mathf.Clamp(UserData.record.currentFloor - 10 ,0, stage_reborn_bonus.Length-1); 
        return stage_reborn_bonus[index]; 
    }

    public LargeFloat GetTotalRebornPoint()
    {
        // Sums the hero grade, hero level and stage bonuses; the weapon grade bonus is not part of
        // this total.
        return GetHeroGradeBonus() + GetHeroLevelBonus() + GetStageBonus();
    }

    /// <summary>
    /// Grants the stars only; below floor 10 it returns false and grants nothing.
    /// </summary>
    public bool Reborn()
    {
        if (!IsRebronAble) return false; 
        UserData.money.AddStar(GetTotalRebornPoint());
        return true; 
    }

    /// <summary>
    /// Keeps the first relic of each ID and refunds later copies at full ratio. Afterwards it makes
    /// sure a next ID exists while there is room and does not match an owned relic.
    /// </summary>
    public void CehckDuplication()
    {
        List<int> duplicationChecker = new List<int>();
        List<Relic> duplicatedRelic = new List<Relic>();
        List<int> duplicatedIndex = new List<int>();

        for (int i = 0; i < list.Count; i++)
        {
            if (duplicationChecker.Contains(list[i].relicID))
            {
                duplicatedRelic.Add(list[i]);
                duplicatedIndex.Add(i);
            }
            else
            {
                duplicationChecker.Add(list[i].relicID);
            }
        }

        for (int i = 0; i < duplicatedRelic.Count; i++)
        {
            // The count of relics up to this one is passed, so the base price refunded is the buy
            // cost at its index, the price paid. ReturnRelic also removes the relic, shifting later
            // indexes, but the relic is removed by reference so the right one goes.
            ReturnRelic(duplicatedIndex[i] + 1, duplicatedRelic[i], 1.0f);
        }

        // A -1 next ID means the list was full; refunds may have freed a slot, so a new ID is
        // drawn.
        if (nextRelicID == -1 && 20 > list.Count)
        {
            nextRelicID = GetRelicGacha();
        }
        else if (nextRelicID != -1)
        {
            bool isDuplicate = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].relicID == nextRelicID)
                {
                    isDuplicate = true;
                    break;
                }
            }

            if (isDuplicate)
            {
                nextRelicID = GetRelicGacha();
            }
        }
    }

    /// <summary>
    /// The refund is the buy price at index count - 1 plus the level-up costs for levels 1 to level
    /// - 1, times ratio, added to the stars. The relic is then removed from the list. For a level 3
    /// relic that is GetBuyCost(count - 1) + GetLevelUpCost(1) + GetLevelUpCost(2).
    /// </summary>
    public void ReturnRelic(int count, Relic relic, float ratio)
    {
        var cost = RelicInfo.GetBuyCost(count - 1);
        var info = RelicInfo.GetRelicData(relic.relicID);

        for (int i = 1; i < relic.level; i++)
            cost += info.GetLevelUpCost(i);

        cost *= ratio;
        cost.RemoveFloat();

        UserData.money.SetStar(UserData.money.Star + cost);

        // 제거
        list.Remove(relic);
    }

    /// <summary>
    /// Clears every relic, draws a fresh next ID from the full ID pool, resets all multipliers to
    /// neutral and sets the star balance to TotalStar.
    /// </summary>
    public void ResetRelic()
    {
        list.Clear();
        nextRelicID = GetRelicGacha();

        RefreshRelicValue();

        UserData.money.SetStar(UserData.money.TotalStar);
        UserData.collection.relic.Update(); 
    }

    public LargeFloat GetNewRelicCost()
    {
        // Price depends only on how many relics are owned, so the nth purchase always costs the
        // same; -1 once all twenty are owned.
        if (list.Count >= 20) return -1;
        return RelicInfo.GetBuyCost(list.Count);
    }


    /// <summary>
    /// Draws uniformly among the relic IDs that no owned relic has.
    /// </summary>
    private int GetRelicGacha()
    {
        int[] idList = RelicInfo.GetIDList();

        List<int> tmp = new List<int>(idList);

        for (int i = 0; i < list.Count; i++)
        {
            tmp.RemoveAll(id => id == list[i].relicID);
        }

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // tmp.Count - 1 can be picked.
        return tmp[UnityEngine.Random.Range(0, tmp.Count)];
    }

    // 사기 
    // nextid로 actual relic을 만들기(nextid 조건)
    public Relic BuyRelic()
    {
        // Null tells the caller the twenty-relic limit is reached.
        if (list.Count >= 20) return null;

        // Draws an ID if none is pending, such as after SetNextRelicID(-1).
        if (nextRelicID == -1) { nextRelicID = GetRelicGacha(); }
        var info = RelicInfo.GetRelicData(nextRelicID);
        var newRelic = new Relic(info);

        list.Add(newRelic);

        // Once the twentieth relic is bought, no unowned ID is drawn and the next ID becomes -1.
        if (20 > list.Count)
        {
            nextRelicID = GetRelicGacha();
        }
        else
        {
            nextRelicID = -1;
        }

        // Only the new relic's field is written; other multipliers keep their values.
        UpdateRelicValue(newRelic);

        return newRelic;
    }

    public bool LevelUp(Relic relic)
    {
        // Multipliers are recomputed only when the level actually rose; at max level nothing
        // changes.
        if(relic.LevelUp())
        {
            UpdateRelicValue(relic); 
            return true; 
        }
        else
        {
            return false; 
        }
    }

    /// <summary>
    /// Resets every multiplier to neutral and reapplies all owned relics. This is needed when a
    /// relic's effect must be removed rather than raised. The slot loop runs over the hero list
    /// length.
    /// </summary>
    void RefreshRelicValue()
    {
        int len = UserData.heroses.list.Length;

        criticalChance = 0.0f;
        criticalDamage = 0.0f;
        atkRatio = 1.0f;
        goldOutput = 1.0f;
        goldCooldown = 1.0f;
        goldUpgradeCost = 1.0f;
        dropGold = 1.0f;
        trainingUpgradeCost = 1.0f;
        trainingCooldown = 1.0f;
        trainingExp = 1.0f;
        bossAddTime = 0.0f;
        bossAddDamage = 1.0f;

        for (int i = 0; i < len; i++)
        {
            skillCooldown[i] = 1.0f;
            heroAtkRatio[i] = 1.0f;
        }        

        UpdateRelicValue();
    }

    /* 비효율적임 */
    public void UpdateRelicValue()
    {
        // Reapplies each owned relic in list order, so a later relic with the same ID would
        // overwrite an earlier one.
        for (int i = 0; i < list.Count; i++)
        {
            UpdateRelicValue(list[i]);
        }        
    }

    void UpdateRelicValue(Relic relic)
    {
        // Relic Value is a percent. Reduce fields become 1 - Value/100 and add fields 1 +
        // Value/100, so a Value of 15 gives 0.85 or 1.15.
        switch ((int)relic.relicID)
        {
            case 1: case 2: case 3: case 4:
                // IDs 1 to 4 map to skill slots 0 to 3; IDs 8 to 11 below map to hero slots 0 to 3
                // the same way.
                skillCooldown[relic.relicID - 1] = GetReduceValue(relic.Value);
                break;

            case 5:
                criticalChance = relic.Value / 100f;
                break;
            case 6:
                criticalDamage = relic.Value / 100f;
                break;
            case 7:
                atkRatio = GetAddValue(relic.Value); ;
                break;

            case 8: case 9: case 10: case 11:
                heroAtkRatio[relic.relicID - 8] = GetAddValue(relic.Value);
                break;

            case 12:
                goldOutput = GetAddValue(relic.Value);
                break;
            case 13:
                goldCooldown = GetReduceValue(relic.Value);
                break;

            case 14:
                dropGold = GetAddValue(relic.Value);
                break;

            case 15:
                goldUpgradeCost = GetReduceValue(relic.Value);
                break;

            case 16:
                trainingUpgradeCost = GetReduceValue(relic.Value);
                break;

            case 17:
                trainingCooldown = GetReduceValue(relic.Value);
                break;

            case 18:
                trainingExp = GetAddValue(relic.Value);
                break;

            case 19:
                // Stored as the raw Value, unlike the other fields.
                bossAddTime = relic.Value;
                break;

            case 20:
                bossAddDamage = GetAddValue(relic.Value);
                break;

            default:
                Debug.LogError("알수없는 아이디를 가진 유물 출현~!");
                break;
        }
    }

    float GetReduceValue(float value)
    {
        return 1.0f - (value / 100);
    }

    float GetAddValue(float value)
    {
        return 1.0f + (value / 100);
    }

    /// <summary>
    /// Applies the same mapping as IDs 1 to 4 in UpdateRelicValue, but to a slot given by the
    /// caller.
    /// </summary>
    void UpdateSkillCooldown(int skillIndex, float value)
    {
        skillCooldown[skillIndex] = GetReduceValue(value);
    }

    /* 유물변경 */
    public Relic ChangeRelic(Relic relic) // 결과와 입력내용이 달라도 됨. 바꾼 결과를 반환 
    {
        // Builds a level 1 relic from the pending next ID and overwrites the given relic in place.
        // The list keeps the same object while its ID, level and texts change.
        RelicInfo.Data info = RelicInfo.GetRelicData(nextRelicID);
        Relic newRelic = new Relic(info);
        newRelic.CopyTo(relic);

        if (20 > list.Count)
        {
            nextRelicID = GetRelicGacha();
        }
        else
        {
            nextRelicID = -1;
        }

        // A full refresh is needed because the replaced relic's old field must go back to neutral;
        // UpdateRelicValue(relic) alone would only write the new field.
        RefreshRelicValue();

        // The returned object is a separate instance holding the same values as the relic now in
        // the list.
        return newRelic;
    }

    /// <summary>
    /// 유물 클래스
    /// </summary>
    public class Relic
    {
        /* RelicInfo의 RelicData 열거형 ID */
        public ObscuredInt relicID;
        /* 유물 레벨 */
        public ObscuredInt level;
        /* 유물 최대레벨 */
        public ObscuredInt maxLevel;
        /* 유물 이름 */
        public string name;
        /* 유물 이미지파일명 */
        public string iconName;

        /* 유물 설명 */
        private string description;
        private string nlDescription;

        /* 생성자 */
        public Relic(RelicInfo.Data info)
        {
            relicID = info.id;
            level = 1;
            maxLevel = info.maxLevel;
            name = StrMgr.Instance.GetRelicName(info.id);
            iconName = info.iconName;
            description = StrMgr.Instance.GetRelicDesc(info.id);
            // The next-level text starts from the same format string as the current one; the two
            // differ only in the value formatted into it.
            nlDescription = description;
        }

        /// <summary>
        /// Builds the relic from the static data for the saved ID, then restores the saved level.
        /// </summary>
        public Relic(SaveNLoader.SaveData.Relic data) : this(RelicInfo.GetRelicData(data.ID))
        {
            // A maxLevel of -1 means unlimited levels, so the clamp below is skipped in that case.
            level = data.level;

            // 문안해보이지만 안전을 위해 넣음.
            if (maxLevel != -1 && maxLevel < level)
                level = maxLevel;
        }

        /* 현재 레벨 수치 */
        public float Value { get { return RelicInfo.GetRelicData(relicID).GetValue(level); } }

        /* 설명 */
        public string Description { get { return string.Format(description, Value.ToString(".0")); } }

        /* 다음 레벨 설명 */
        public string NextLevelDescription { get { return string.Format(nlDescription, RelicInfo.GetRelicData(relicID).levelValue); } }

        /* 업그레이드 비용 */
        public LargeFloat LevelUPCost { get { return RelicInfo.GetRelicData(relicID).GetLevelUpCost(level); } }

        /* 다음레벨을 위한 수치 증가분 */
        public float AddValue
        {
            get
            {
                // 레벨만빵인 경우.
                if (maxLevel > -1 && level >= maxLevel)
                {
                    // -1 tells callers there is no further increment.
                    return -1; 
                }
                // 무한 레벨이거나 최대레벨 미만인 경우
                else
                {
                    return RelicInfo.GetRelicData(relicID).levelValue;
                }
            }
        }

        /// <summary>
        /// Copies every field, the private texts included, into another instance; ChangeRelic uses
        /// this to overwrite an owned relic in place.
        /// </summary>
        public void CopyTo(Relic copy)
        {
            copy.relicID = relicID;
            copy.level = level;
            copy.maxLevel = maxLevel;
            copy.name = name;
            copy.iconName = iconName;
            copy.description = description;
            copy.nlDescription = nlDescription;
        }

        /* 레벨 상승 */
        public bool LevelUp()
        {
            // With maxLevel -1 the level rises without limit.
            if (maxLevel != -1 && level >= maxLevel)
            {
                return false;
            }
            else
            {
                level++;
                return true;
            }
        }

        /* 총 강화비용 합계 */
        public LargeFloat GetTotalLevelUpCost()
        {
            // Sums GetLevelUpCost for indexes 0 through level - 1, so a level 3 relic adds the
            // costs for 0, 1 and 2.
            LargeFloat cost = 0;
            for (int i = 0; i < level; i++)
            {
                cost += RelicInfo.GetRelicData(relicID).GetLevelUpCost(i);
            }

            return cost;
        }
    }
}
