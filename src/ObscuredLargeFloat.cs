using System;

/// <summary>
/// LargeFloat kept obscured in memory: the bits are stored XOR-ed with a key of its own, drawn
/// when the value is set, so a memory search for the plain value finds nothing. default reads 0.
/// </summary>
public struct ObscuredLargeFloat
{
    private long key;
    private long hidden;

    private ObscuredLargeFloat(double value)
    {
        key = Random.Shared.NextInt64();
        hidden = BitConverter.DoubleToInt64Bits(value) ^ key;
    }

    private double Value
    {
        get { return BitConverter.Int64BitsToDouble(hidden ^ key); }
    }

    public static implicit operator ObscuredLargeFloat(double value) { return new ObscuredLargeFloat(value); }
    public static implicit operator ObscuredLargeFloat(LargeFloat value) { return new ObscuredLargeFloat(value.value); }
    public static implicit operator LargeFloat(ObscuredLargeFloat o) { return o.Value; }

    public static ObscuredLargeFloat operator +(ObscuredLargeFloat a, ObscuredLargeFloat b) { return a.Value + b.Value; }
    public static ObscuredLargeFloat operator ++(ObscuredLargeFloat a) { return a.Value + 1; }
    public static bool operator >(ObscuredLargeFloat a, ObscuredLargeFloat b) { return a.Value > b.Value; }
    public static bool operator <(ObscuredLargeFloat a, ObscuredLargeFloat b) { return a.Value < b.Value; }
}
