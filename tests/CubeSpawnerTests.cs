/*
 * Drives the host with typed lines. P, U and R each hide the top text while their panel shows and
 * bring it back when pressed again. The arrow keys turn the camera around the origin, and the
 * wheel changes its distance, read as the origin's screen depth.
 */
using UnityEngine;
using Xunit;

public class CubeSpawnerTests
{
    [Fact]
    public void PanelsSwapAndToggle()
    {
        Scene.Build(2);

        string screen = Host.Run("key P");
        Assert.Contains("menu: shown", screen);
        Assert.Contains("confirm button: shown", screen);
        Assert.Contains("top text: hidden", screen);
        screen = Host.Run("key P");
        Assert.Contains("menu: hidden", screen);
        Assert.Contains("top text: shown", screen);

        screen = Host.Run("key U");
        Assert.Contains("user manual: shown", screen);
        Assert.Contains("top text: hidden", screen);
        screen = Host.Run("key U");
        Assert.Contains("user manual: hidden", screen);
        Assert.Contains("top text: shown", screen);

        Assert.Contains("top text: hidden", Host.Run("key R"));
        Assert.Contains("top text: shown", Host.Run("key R"));
    }

    [Fact]
    public void ArrowsTurnTheViewAndTheWheelZoomsWithinItsLimits()
    {
        Scene.Build(2);
        Vector3 before = Camera.main.transform.position;

        Host.Run("key LeftArrow");
        Assert.NotEqual(before.x, Camera.main.transform.position.x);
        Assert.Equal(100, Camera.main.WorldToScreenPoint(Vector3.zero).z, 3);

        Host.Run("scroll 1");
        // One wheel step brings the camera 2 nearer, from 100 to 98; a scroll of -100 stops at the
        // far limit, 200.
        Assert.Equal(98, Camera.main.WorldToScreenPoint(Vector3.zero).z, 3);
        Host.Run("scroll -100");
        Assert.Equal(200, Camera.main.WorldToScreenPoint(Vector3.zero).z, 3);
        // The origin keeps the same horizontal screen place after both turning and zooming.
        Assert.Equal(960, Camera.main.WorldToScreenPoint(Vector3.zero).x, 2);
    }
}
