using System;
using System.Globalization;

/// <summary>
/// 골드, 별, 캐쉬, HP, ATK, EXP에 쓰는 큰 수. A double holds what the game reaches (weapon grade
/// totals to the 12.5th power, scaled by 2e-17), so the value is one double.
/// </summary>
public struct LargeFloat
{
    internal double value;

    private LargeFloat(double value)
    {
        this.value = value;
    }

    public static implicit operator LargeFloat(double value) { return new LargeFloat(value); }
    /// <summary> Reads the form ToString writes ("1,234.5") and exponent forms ("2e-17"). </summary>
    public static explicit operator LargeFloat(string s)
    {
        return new LargeFloat(double.Parse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture));
    }

    public static LargeFloat operator -(LargeFloat a) { return new LargeFloat(-a.value); }
    public static LargeFloat operator +(LargeFloat a, LargeFloat b) { return new LargeFloat(a.value + b.value); }
    public static LargeFloat operator -(LargeFloat a, LargeFloat b) { return new LargeFloat(a.value - b.value); }
    public static LargeFloat operator *(LargeFloat a, LargeFloat b) { return new LargeFloat(a.value * b.value); }
    public static LargeFloat operator /(LargeFloat a, LargeFloat b) { return new LargeFloat(a.value / b.value); }

    public static bool operator ==(LargeFloat a, LargeFloat b) { return a.value == b.value; }
    public static bool operator !=(LargeFloat a, LargeFloat b) { return a.value != b.value; }
    public static bool operator <(LargeFloat a, LargeFloat b) { return a.value < b.value; }
    public static bool operator >(LargeFloat a, LargeFloat b) { return a.value > b.value; }
    public static bool operator <=(LargeFloat a, LargeFloat b) { return a.value <= b.value; }
    public static bool operator >=(LargeFloat a, LargeFloat b) { return a.value >= b.value; }

    public override bool Equals(object obj) { return obj is LargeFloat && ((LargeFloat)obj).value == value; }
    public override int GetHashCode() { return value.GetHashCode(); }

    /// <summary> 소수점 이하 버림: 1234.9 -> 1234, -1.5 -> -1 </summary>
    public void RemoveFloat()
    {
        value = Math.Truncate(value) + 0.0;
    }

    /// <summary> Whole part as int, held to the int range. </summary>
    public int ToInt()
    {
        return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, Math.Truncate(value)));
    }

    /// <summary> this가 최대값일 때 cur의 비율 (cur / this); 0 when this is 0 or less. </summary>
    public float GetRatio(LargeFloat cur)
    {
        return value > 0 ? (float)(cur.value / value) : 0f;
    }

    /// <summary> 화면 표시용 정수 문자열: whole part with digit groups, as cash shows ("#,##0"): 1234567.8 -> "1,234,567". </summary>
    public string ToIntString()
    {
        return (Math.Truncate(value) + 0.0).ToString("#,##0", CultureInfo.InvariantCulture);
    }

    /// <summary> Up to two decimals with digit groups: 1234.5 -> "1,234.5". </summary>
    public override string ToString()
    {
        return value.ToString("#,##0.##", CultureInfo.InvariantCulture);
    }
}
