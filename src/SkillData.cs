/*
 * Holds the serializable state of one hero skill: its type, level, effect values, upgrade cost and
 * times. The constructor, Load and Reset take the name, cooldown and duration from SkillInfo by
 * type. Load, Reset and LevelUp work out val1, val2 and the cost from the level. reloadTime is the
 * wall-clock end of the skill's cooldown, which SkillButton uses to restore the state.
 */
using UnityEngine;
using System;
using SaveData = SaveNLoader.SaveData;

[Serializable]
public class SkillData {
    public  SkillType   type;
    public  string      name;
    public  SkillState  state;
    public  int         level;
    public  TimeSpan    duration;
    public  TimeSpan    coolTime;
    public  DateTime    reloadTime;
    public  float       val1;
    public  float       val2;
    public  LargeFloat  upgradeCost;

    /// <summary>
    /// Starts at level 1 and Ready, with reloadTime set to now, so a new skill shows as Ready at
    /// once.
    /// </summary>
    public SkillData(SkillType type) {
        this.type       = type;
        this.state      = SkillState.Ready;
        this.level      = 1;

        SkillInfo.Data info = SkillInfo.GetInfoData(type);
        name        = StrMgr.Instance.GetSkillName(type);
        coolTime    = info.coolTime;
        duration    = info.duration;
        val1        = info.val1;
        val2        = info.val2;
        reloadTime  = DateTime.Now;
        upgradeCost = SkillInfo.GetUpgradeCost(this.type, this.level);
    }

    /// <summary>
    /// Fills {0} and {1} of the localized template with val1 and val2 to two decimals, e.g. 1.5
    /// becomes "1.50".
    /// </summary>
    public string Description {
        get {
            return string.Format(StrMgr.Instance.GetSkillDesc(type), val1.ToString("0.00"), val2.ToString("0.00"));
        }
    }

    public bool IsMaxLevel {
        get {
            return level >= SkillInfo.MAX_LEVEL[(int)type];
        }
    }

    /// <summary>
    /// The level is clamped to 1..MAX_LEVEL for the type, e.g. a saved 0 becomes 1. The type is
    /// assigned first because the clamp is indexed by it, and the state and reloadTime are taken as
    /// saved.
    /// </summary>
    public void Load(SaveData.Skill saveData) {
        type       = saveData.type;
        state      = saveData.state;
        level      = Mathf.Clamp(saveData.level, 1, SkillInfo.MAX_LEVEL[(int)type]);
        reloadTime = saveData.reloadTime;

        SkillInfo.Data info = SkillInfo.GetInfoData(type);
        name        = StrMgr.Instance.GetSkillName(type);
        coolTime    = info.coolTime;
        duration    = info.duration;
        val1        = SkillInfo.GetValue01(info.type, level);
        val2        = SkillInfo.GetValue02(info.type, level);
        upgradeCost = SkillInfo.GetUpgradeCost(this.type, this.level);
    }

    /// <summary>
    /// Returns the skill to level 1 and Ready with reloadTime set to now; the type is kept.
    /// </summary>
    public void Reset() {
        state = SkillState.Ready;
        level = 1;

        SkillInfo.Data info = SkillInfo.GetInfoData(type);
        name        = StrMgr.Instance.GetSkillName(type);
        coolTime    = info.coolTime;
        duration    = info.duration;
        val1        = SkillInfo.GetValue01(info.type, level);
        val2        = SkillInfo.GetValue02(info.type, level);
        reloadTime  = DateTime.Now;
        upgradeCost = SkillInfo.GetUpgradeCost(this.type, this.level);
    }

    /// <summary>
    /// Only a skill in CoolDown is changed. An Active or Ready skill is left as it is, and the
    /// method returns false.
    /// </summary>
    public bool RefreshCoolDown() {
        if (state != SkillState.CoolDown) {
            return false;
        }

        state = SkillState.Ready;
        reloadTime = DateTime.Now;

        return true;
    }

    /// <summary>
    /// At max level it returns false and changes nothing; otherwise the values and the cost are
    /// recomputed for the new level.
    /// </summary>
    public bool LevelUp() {
        if (level >= SkillInfo.MAX_LEVEL[(int)type]) {
            return false;
        }

        ++level;
        val1        = SkillInfo.GetValue01(type, level);
        val2        = SkillInfo.GetValue02(type, level);
        upgradeCost = SkillInfo.GetUpgradeCost(this.type, this.level);

        return true;
    }
}
