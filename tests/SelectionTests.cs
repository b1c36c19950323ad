using Xunit;

public class SelectionTests
{
    [Fact]
    public void CancellingASelectionClearsTheChosenAxis()
    {
        CubeSpawner cs = Host.Load();
        Host.Run("select 19");
        Host.Run("confirm");
        Host.Run("wait 10");
        Host.Run("key N");
        Host.Run("key A");
        Host.Run("key Escape");

        Host.Run("key KeypadPlus");

        Assert.Empty(cs.record);
        Assert.Empty(cs.StepStack);
        Assert.Contains("menu: shown", Host.Run("key P"));
    }
}
