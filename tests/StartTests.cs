using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state (scene, input, main camera), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void LoadingPlacesTheCameraAndTheMenuBuildsTheChosenStructure()
    {
        CubeSpawner cs = Host.Load();

        // Looking at the origin from 100 units away puts it at the screen's centre, 100 deep.
        Vector3 origin = Camera.main.WorldToScreenPoint(Vector3.zero);
        Assert.Equal(960, origin.x, 2);
        Assert.Equal(540, origin.y, 2);
        Assert.Equal(100, origin.z, 2);
        Assert.Equal(new[] { "AxisLineX", "AxisLineY", "AxisLineZ" }, cs.axisLines.Select(l => l.name));
        Assert.All(cs.axisLines, l => Assert.False(l.activeSelf));

        Assert.Contains("floor selector: shown", Host.Run("select 23"));
        Assert.Contains("floor selector: hidden", Host.Run("select 5"));

        Host.Run("select 2");
        string screen = Host.Run("confirm");
        Assert.Equal(new[] { "1.H", "2.H" }, cs.poolManager.POOLS.Select(p => p.ID));
        Assert.Contains("top text: Press [U] to display the user manual.", screen);
        Assert.Contains("menu: hidden", screen);
    }
}
