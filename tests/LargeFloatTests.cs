using Xunit;

// The number rules that gold, stars, cash, damage and costs rest on.
public class LargeFloatTests
{
    [Fact]
    public void ArithmeticAndComparisons()
    {
        LargeFloat cost = 50;                           // JobInfo: costBase + costPerLevel * (level - 1)
        cost += (LargeFloat)5 * 3;
        Assert.True(cost == 65);
        Assert.True(-cost + 100 == 35);
        Assert.True(2 * cost - 30 == 100);
        LargeFloat amount = 100;                        // CoinMgr splits a drop between coins
        amount *= 1.5f;
        amount /= (LargeFloat)4;
        Assert.True(amount == 37.5f);
        LargeFloat hp = 10;                             // MonsterCtrl: hp -= dmg, dead at <= 0
        hp -= (LargeFloat)10;
        Assert.True(hp <= 0f);
        Assert.True((LargeFloat)99 < (LargeFloat)100 && (LargeFloat)100 >= 100 && (LargeFloat)101 > 100);
        Assert.False((LargeFloat)64 >= (LargeFloat)65);   // gold short of a cost: no purchase
        Assert.True((LargeFloat)(-1) == -1 && (LargeFloat)(-1) != 1);
    }

    [Fact]
    public void WholeNumbersAndRatios()
    {
        LargeFloat refund = 1001;                       // RelicData.ReturnRelic: cost * ratio, fraction dropped
        refund *= 0.5f;
        refund.RemoveFloat();
        Assert.True(refund == 500);
        Assert.Equal(2, ((LargeFloat)2.9f).ToInt());
        Assert.Equal(int.MaxValue, ((LargeFloat)1e12).ToInt());
        Assert.Equal("1,234,567", ((LargeFloat)1234567.9).ToIntString());
        Assert.Equal("-1", ((LargeFloat)(-1)).ToIntString());
        Assert.Equal("0", ((LargeFloat)(-0.5f)).ToIntString());
        Assert.Equal("1,234.5", ((LargeFloat)1234.5).ToString());
        Assert.Equal(0.25f, ((LargeFloat)200).GetRatio(50));   // maxHP.GetRatio(curHP)
        Assert.Equal(0f, ((LargeFloat)0).GetRatio(50));
    }

    [Fact]
    public void StringCast()
    {
        LargeFloat rst = 1e17;
        rst *= (LargeFloat)"2e-17";                     // RelicData weapon grade bonus scale
        Assert.Equal(2, rst.ToInt());
        LargeFloat big = 123456789012.25;
        Assert.True((LargeFloat)big.ToString() == big);
        Assert.True((LargeFloat)"1e300" * 1000 > (LargeFloat)"1e302");
    }

    [Fact]
    public void ObscuredKeepsValueAndHidesBits()
    {
        ObscuredLargeFloat gold = 0;                    // MoneyData
        Assert.True((LargeFloat)gold == 0);
        Assert.True((LargeFloat)default(ObscuredLargeFloat) == 0);
        gold += (ObscuredLargeFloat)(LargeFloat)1234.5;
        gold += 100;
        ObscuredLargeFloat kills = 0;
        kills++;
        kills++;
        Assert.True((LargeFloat)gold == 1334.5 && (LargeFloat)kills == 2);
        Assert.True(gold > kills && kills > 0 && !(kills > gold));
        ObscuredLargeFloat spent = -(LargeFloat)34.5;
        Assert.True((LargeFloat)(gold + spent) == 1300);
        var raw = typeof(ObscuredLargeFloat).GetField("hidden", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.NotEqual(System.BitConverter.DoubleToInt64Bits(1334.5), (long)raw.GetValue(gold));
    }
}
