using System;

/// <summary>
/// A bought timed buff (double speed, auto skill, smart path). It runs until endTime; while it runs
/// it can be neither bought again nor made from a mixture.
/// </summary>
public class BuffItem
{
    public enum Type { DoubleSpeed, AutoSkill, SmartPath }

    public Type type;
    /// <summary> Icon shown by the buff timer (UISkillRemainTimerMgr icons[buff][iconIndex]). </summary>
    public int iconIndex;
    public DateTime endTime = DateTime.MinValue;

    public BuffItem(Type type)
    {
        this.type = type;
    }

    public bool IsRun()
    {
        return DateTime.Now < endTime;
    }

    public bool IsBuyable()
    {
        return !IsRun();
    }

    /// <summary> Runs for duration from now. </summary>
    public void Buy(int iconIndex, TimeSpan duration)
    {
        this.iconIndex = iconIndex;
        endTime = DateTime.Now.Add(duration);
    }

    public void End()
    {
        endTime = DateTime.MinValue;
    }
}
