/*
 * Checks that the face colours shown for objects named from 1.H_ change within 320 frames, and
 * stay fixed for 330 frames after Space.
 */
using Xunit;

public class CubePoolTests
{
    [Fact]
    public void TheColourBandsMoveEachStepUntilPaused()
    {
        Scene.Build(2);
        string colours = Host.Run("show 1.H_");
        Host.Run("wait 320");
        Assert.NotEqual(colours, Host.Run("show 1.H_"));

        Host.Run("key Space");
        colours = Host.Run("show 1.H_");
        Host.Run("wait 330");

        Assert.Equal(colours, Host.Run("show 1.H_"));
    }
}
