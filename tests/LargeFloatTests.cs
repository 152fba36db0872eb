using Xunit;

// The number rules at the edges that no job reaches on its own.
public class LargeFloatTests
{
    [Fact]
    public void WholeNumbersAndRatios()
    {
        Assert.Equal(int.MaxValue, ((LargeFloat)1e12).ToInt());  // the cash counter and the reborn points stay in the int range
        Assert.Equal(0f, ((LargeFloat)0).GetRatio(50));           // a bar with no maximum is empty
        Assert.Equal("0", ((LargeFloat)(-0.5f)).ToIntString());  // no "-0"
    }
}
