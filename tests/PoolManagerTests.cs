using Xunit;

public class PoolManagerTests
{
    [Fact]
    public void AGrownBlockKeepsAnimatingAndTheAxisLinesFollowItsLevel()
    {
        CubeSpawner cs = Host.Load();
        Host.Run("select 2");
        Host.Run("confirm");
        Host.Run("key N");
        Host.Run("key KeypadPlus");
        Host.Run("wait 5");
        Assert.Equal("(0.2, 3, 0.2)", cs.axisLines[0].transform.localScale.ToString());
        Host.Run("key KeypadPlus");
        Host.Run("wait 5");
        Assert.Equal(3, cs.poolManager.SelectedPool.levelnumber);
        Assert.Equal("(0.3, 4, 0.3)", cs.axisLines[0].transform.localScale.ToString());

        string colours = Host.Run("show 1.H_");
        Host.Run("wait 100");

        Assert.NotEqual(colours, Host.Run("show 1.H_"));
    }
}
