using System;

/// <summary>
/// A boss's curse on one hero, active until EndTime.
/// </summary>
public class DebuffSkill
{
    /// <summary> Indexes DebuffIconBase.sprite_names, whose index 0 has no sprite. </summary>
    public enum Type { None, Silenced, AtkDown, Blind, Sleep }

    public Type type;
    private DateTime endTime = DateTime.MinValue;
    /// <summary> Multiplier kept while active: attack left under AtkDown, hit ratio left under Blind. </summary>
    private float value = 1f;

    public DebuffSkill(Type type)
    {
        this.type = type;
    }

    public DateTime EndTime
    {
        get { return endTime; }
    }

    /// <summary> SetValue's multiplier while active at now, else 1. </summary>
    public float GetValue(DateTime now)
    {
        return IsActive(now) ? value : 1f;
    }

    public bool IsActive(DateTime now)
    {
        return now < endTime;
    }

    /// <summary> A new curse replaces the old one: it ends duration after now. </summary>
    public void Start(DateTime now, TimeSpan duration)
    {
        endTime = now.Add(duration);
    }

    public void End()
    {
        endTime = DateTime.MinValue;
    }

    public void SetValue(float value)
    {
        this.value = value;
    }

    public string GetDescription()
    {
        switch (type)
        {
            case Type.Silenced: return StrMgr.Instance.GetStr(StrKey.SYS_DEBUFF_BALLOON_SILENCED);
            case Type.AtkDown: return StrMgr.Instance.GetStr(StrKey.SYS_DEBUFF_BALLOON_ATKDOWN);
            case Type.Blind: return StrMgr.Instance.GetStr(StrKey.SYS_DEBUFF_BALLOON_BLIND);
            case Type.Sleep: return StrMgr.Instance.GetStr(StrKey.SYS_DEBUFF_BALLOON_SLEEP);
        }
        return null;
    }
}
