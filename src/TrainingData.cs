/*
 * Keeps one hero's training state and turns wall-clock time into whole training cycles of
 * experience. Level-based table values for per-cycle experience, cycle length and upgrade cost are
 * cached here, and the relic multipliers are applied each time one is read. Start, Reset and
 * GetExp schedule getExpTime, the moment the current cycle pays out. GetExp and CheckAutoEnd are
 * polled each tick, and GetExpWhenFirstLoading is polled once after load. Auto training keeps the
 * cycles chaining until autoEndTime passes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TrainingData
{
    public const int MAX_LEVEL = 300;

    public int level;

    LargeFloat oneCycleExp;
    public DateTime getExpTime;

    /// <summary>
    /// The constructor sets this to now, so a new instance starts with auto training already
    /// expired.
    /// </summary>
    public DateTime autoEndTime;

    public DateTime lastCheckTime;

    LargeFloat levelUpCost;

    #region 보물

    public LargeFloat LevelUpCost
    {
        get
        {
            // Only the base cost for the current level is stored; the relic multiplier is applied
            // on each read, so relic changes take effect without a refresh.
            return (levelUpCost * UserData.relic.trainingUpgradeCost);
        }
    }

    #endregion

    #region 자동

    bool isAuto;
    public bool IsAuto
    {
        get { return isAuto; }
    }

    /// <summary>
    /// A new purchase, or one made after the previous period ran out, starts a fresh period from
    /// now and tries Start. Start does nothing if training is already running or the level is 0. A
    /// purchase during a running period is added onto its end.
    /// </summary>
    public void BuyAutoTraining(TimeSpan autoTime)
    {
        if (isAuto == false ||
           (isAuto == true && DateTime.Now >= autoEndTime))
        {
            isAuto = true;
            autoEndTime = DateTime.Now.Add(autoTime);
            Start();
        }
        else
        {
            autoEndTime = autoEndTime.Add(autoTime);
        }
    }
    /// <summary>
    /// Adds the remaining auto time again, so a 2h remainder becomes 4h. Returns false when auto is
    /// off or expired, or when the new end would pass DateTime.MaxValue.
    /// </summary>
    public bool BuyAutoTrainingDoubleTimes(DateTime now)
    {
        TimeSpan remainTime = autoEndTime.Subtract(now);
        if( isAuto == false ||
           (isAuto == true && remainTime <= TimeSpan.Zero))
        {
            return false;
        }

        TimeSpan maxtime = DateTime.MaxValue.Subtract(autoEndTime);
        if( remainTime > maxtime )
        {
            return false;
        }

        autoEndTime = autoEndTime.Add(remainTime);
        return true;
    }

    /// <summary>
    /// Returns true only on the call that switches auto off, so the caller can raise a single
    /// time-out event.
    /// </summary>
    public bool CheckAutoEnd(DateTime checkTime)
    {
        bool isChanged = isAuto && autoEndTime < checkTime;
        if (isChanged)
            isAuto = false;

        return isChanged;
    }
    #endregion

    bool isActive;
    public bool IsActive
    {
        get { return isActive; }
    }

    #region 경험치

    public LargeFloat OneCycleExp
    {
        get { return (oneCycleExp * UserData.relic.trainingExp); }
    }

    TimeSpan oneCycleTime;
    public TimeSpan OneCycleTime
    {
        get
        {
            // With trainingCooldown 0.8 a 60 s cycle becomes 48 s; the value 1 returns the stored
            // span unchanged.
            if( UserData.relic.trainingCooldown == 1 )
                return oneCycleTime;

            return new TimeSpan((long)(oneCycleTime.Ticks * UserData.relic.trainingCooldown));
        }
    }

    #endregion
    #region 생성자
    public TrainingData(int level)
    {
        this.level = level;
        DateTime now = DateTime.Now;

        oneCycleExp = HeroInfo.GetTraningExp(level);

        levelUpCost = HeroInfo.GetTraningLevelUpCost(level);

        isAuto = false;
        autoEndTime = now;

        lastCheckTime = now;

        oneCycleTime = HeroInfo.GetTrainingTime(level);
    }

    /// <summary>
    /// Only the state is restored from the save; the table values are recalculated from the saved
    /// level.
    /// </summary>
    public void Load(SaveNLoader.SaveData.Training saveData)
    {
        level = saveData.level;
        isAuto = saveData.isAuto;
        isActive = saveData.isActive;
        getExpTime = saveData.getExpTime;
        autoEndTime = saveData.autoEndTime;
        lastCheckTime = saveData.lastCheckTime;

        oneCycleExp = HeroInfo.GetTraningExp(level);
        levelUpCost = HeroInfo.GetTraningLevelUpCost(level);

        oneCycleTime = HeroInfo.GetTrainingTime(level);
    }
    #endregion
    #region 이벤트 동작
    /// <summary>
    /// Drops to level 1 but leaves isAuto alone. Training stays active only if a paid auto period
    /// is still running, and a new cycle is scheduled from now.
    /// </summary>
    public void Reset()
    {
        level = 1;

        DateTime now = DateTime.Now;

        isActive = (autoEndTime > now);
        oneCycleExp = HeroInfo.GetTraningExp(level);
        lastCheckTime = now;
        levelUpCost = HeroInfo.GetTraningLevelUpCost(level);
        oneCycleTime = HeroInfo.GetTrainingTime(level);

        getExpTime = now.Add(OneCycleTime);

    }
    /// <summary>
    /// Fails when training is already running or the level is 0. On success the first payout is one
    /// full cycle from now.
    /// </summary>
    public bool Start()
    {
        if( isActive == true || level == 0 )
            return false;

        isActive = true;
        DateTime now = DateTime.Now;

        lastCheckTime = now;
        getExpTime = now.Add(OneCycleTime);

        return true;
    }
    /// <summary>
    /// A longer cycle on an active run pushes the pending payout back by the difference, scaled
    /// like OneCycleTime. A shorter cycle leaves the payout time alone.
    /// </summary>
    public void LevelUp()
    {
        level++;
        oneCycleExp = HeroInfo.GetTraningExp(level);
        levelUpCost = HeroInfo.GetTraningLevelUpCost(level);

        TimeSpan before = oneCycleTime;
        oneCycleTime = HeroInfo.GetTrainingTime(level);

        if (isActive == true)
        {
            TimeSpan subtract = new TimeSpan((long)(oneCycleTime.Subtract(before).Ticks * UserData.relic.trainingCooldown));

            if (subtract > TimeSpan.Zero)
                getExpTime = getExpTime.Add(subtract);
        }
    }

    /// <summary>
    /// Returns -1 at MAX_LEVEL, which the exp label treats as "show nothing". Otherwise it returns
    /// the per-cycle gain the next level adds, including the relic bonus.
    /// </summary>
    public LargeFloat GetAddExp()
    {
        if (level >= MAX_LEVEL)
            return -1;

        return (HeroInfo.GetTraningExp(level + 1) - oneCycleExp) * UserData.relic.trainingExp;
    }
    #endregion

    /// <summary>
    /// Pays at most one cycle for all time spent offline. Training carries on with a cycle starting
    /// now only if auto is still running; otherwise it stops.
    /// </summary>
    public LargeFloat GetExpWhenFirstLoading(DateTime now)
    {
        if (isActive == false)
            return 0;

        if (getExpTime <= now)
        {
            if (isAuto == false || autoEndTime < now)
                isActive = false;
            else
                getExpTime = now.Add(OneCycleTime);

            lastCheckTime = now;
            return OneCycleExp;
        }
        else
        {
            isAuto = isAuto && (autoEndTime > now);
            lastCheckTime = now;
            return 0;
        }
    }
    /// <summary>
    /// Example: payout 10:00, 1-minute cycles, now 10:02:30, auto end 11:00. The loop pays 10:00,
    /// 10:01 and 10:02, giving 3 cycles, and the next payout is 10:03. Without auto, autoEndTime is
    /// already past, so only the first due cycle is paid.
    /// </summary>
    public LargeFloat GetExp(DateTime now)
    {
        if (isActive == false)
            return 0;

        lastCheckTime = now;
        int calcCycle = 0;

        if (getExpTime <= now)
        {
            calcCycle++;
            DateTime lastTime = getExpTime;
            getExpTime = getExpTime.Add(OneCycleTime);

            while (now >= getExpTime && autoEndTime >= getExpTime)
            {
                lastTime = getExpTime;
                calcCycle++;
                getExpTime = getExpTime.Add(OneCycleTime);
            }

            // Training stays active only if auto had not ended by the last cycle that was paid.
            isActive = (autoEndTime >= lastTime);
        }

        isAuto = (isAuto && autoEndTime > now);

        if (calcCycle == 0)
            return 0;

        return calcCycle * OneCycleExp;
    }

    public TimeSpan GetRemainTime()
    {
        // When idle, the full cycle is shown, so the gauge reads as full.
        if (isActive == false)
            return OneCycleTime;

        return getExpTime.Subtract(DateTime.Now);
    }
    public TimeSpan GetAutoRemainTime()
    {
        TimeSpan remain = autoEndTime.Subtract(DateTime.Now);
        return (remain < TimeSpan.Zero) ? TimeSpan.Zero : remain;
    }
}
