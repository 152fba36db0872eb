using UnityEngine;
using System;

/// <summary>
/// 광산 하나 (UserData.job.allList). id is the JobInfo row (1..30 bought by clearing that floor,
/// 31..35 when a cage is changed); attacker is the boss of that floor, who works the mine.
/// A new mine starts Empty: its monster must be caught first.
/// </summary>
public class Job
{
    public int id;
    public int level;
    public MineState state;
    public string attacker;
    /// <summary> 이번 채굴이 끝나는 시각 (IsActive일 때) </summary>
    public DateTime endTime;
    /// <summary> 알바가 도망간 시각 (state == Escape일 때) </summary>
    public DateTime escapeTime;

    public bool IsAuto { get; set; }
    public bool IsActive { get; set; }

    public Job(int id)
    {
        level = 1;
        Change(id);
    }

    /// <summary> 다른 몬스터로 바꾼다: the level stays, auto and work stop, and the new monster must be caught. </summary>
    public void Change(int id)
    {
        this.id = id;
        attacker = MonsterInfo.GetBossMonsterName(id);
        IsAuto = false;
        IsActive = false;
        state = MineState.Empty;
    }

    public LargeFloat GoldOutput
    {
        get { return JobInfo.GetGoldOutput(id, level) * UserData.relic.goldOutput; }
    }

    public bool IsMaxLevel
    {
        get { return level >= JobInfo.MAX_LEVEL; }
    }

    public LargeFloat UpgradeCost
    {
        get { return GetUpgradeCost(1); }
    }

    /// <summary> 자동 채굴 가격 </summary>
    public LargeFloat autoGoldCost
    {
        get { return JobInfo.GetJobInfoData(id).autoJobCostInGold; }
    }

    public LargeFloat autoCashCost
    {
        get { return JobInfo.GetJobInfoData(id).autoJobCostInCash; }
    }

    /// <summary> 한 번 채굴에 걸리는 시간, shortened by the gold cooldown relic. </summary>
    public TimeSpan Duration
    {
        get { return new TimeSpan((long)(JobInfo.GetJobInfoData(id).duration.Ticks * UserData.relic.goldCooldown)); }
    }

    public int GetMaxLevelUpCnt()
    {
        return JobInfo.MAX_LEVEL - level;
    }

    /// <summary> cnt 레벨을 올리는 비용 합계; -1 at max level. </summary>
    public LargeFloat GetUpgradeCost(int cnt)
    {
        if (IsMaxLevel)
            return -1;

        LargeFloat cost = 0;
        for (int i = 0; i < cnt && level + i < JobInfo.MAX_LEVEL; i++)
            cost += JobInfo.GetLevelUpCost(id, level + i);
        return cost * UserData.relic.goldUpgradeCost;
    }

    /// <summary> cnt 레벨을 올렸을 때 늘어나는 채굴량 </summary>
    public LargeFloat GetLevelUpAdvantage(int cnt = 1)
    {
        int next = Math.Min(level + cnt, JobInfo.MAX_LEVEL);
        return (JobInfo.GetGoldOutput(id, next) - JobInfo.GetGoldOutput(id, level)) * UserData.relic.goldOutput;
    }

    /// <summary> false at max level; otherwise up to cnt levels, held at MAX_LEVEL. </summary>
    public bool LevelUp(int cnt = 1)
    {
        if (IsMaxLevel)
            return false;

        level = Math.Min(level + cnt, JobInfo.MAX_LEVEL);
        return true;
    }

    /// <summary> 채굴 시작: only a caught (Normal) mine that is not already working. </summary>
    public void Start()
    {
        if (IsActive || state != MineState.Normal)
            return;

        IsActive = true;
        endTime = DateTime.Now.Add(Duration);
    }

    public TimeSpan GetRemainTime(DateTime now)
    {
        if (!IsActive)
            return Duration;

        TimeSpan remain = endTime.Subtract(now);
        return remain < TimeSpan.Zero ? TimeSpan.Zero : remain;
    }

    /// <summary>
    /// 끝난 채굴 횟수 (pay cycles). A manual mine pays once and stops; an auto mine pays every
    /// cycle finished by now and goes on.
    /// </summary>
    public int CheckTime(DateTime now)
    {
        if (!IsActive || state != MineState.Normal || now < endTime)
            return 0;

        if (!IsAuto)
        {
            IsActive = false;
            return 1;
        }

        int cnt = 0;
        TimeSpan duration = Duration;
        while (endTime <= now)
        {
            cnt++;
            endTime = endTime.Add(duration);
        }
        return cnt;
    }

    /// <summary> 도망: work stops until the worker is caught again. </summary>
    public void Escape(DateTime now)
    {
        state = MineState.Escape;
        escapeTime = now;
        IsActive = false;
    }

    /// <summary> 광산이 비었다: the monster is gone and must be caught anew. </summary>
    public void Empty()
    {
        state = MineState.Empty;
        IsActive = false;
    }

    /// <summary> 포획: the mine works again; an auto mine starts by itself. </summary>
    public void Catch()
    {
        state = MineState.Normal;
        if (IsAuto)
            Start();
    }
}
