using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class UndoTests
{
    private static Transform Cube(string name) =>
        UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).First(t => t.name == name);

    [Fact]
    public void UndoTurnsABlockBackWhereItWas()
    {
        CubeSpawner cs = Host.Load();
        Host.Run("select 2");
        Host.Run("confirm");
        Host.Run("key N");
        Host.Run("key A");
        Assert.Contains("top text: 1.H:forward:45", Host.Run("key KeypadPlus"));
        Host.Run("wait 50");
        Assert.NotEqual(1, Math.Abs(Cube("1.H_0").rotation.w), 3);

        Host.Run("key B");

        Assert.Equal(1, Math.Abs(Cube("1.H_0").rotation.w), 4);
        Assert.Empty(cs.record);
        Assert.Empty(cs.StepStack);
    }

    [Fact]
    public void ANewBuildStartsANewUndoStack()
    {
        CubeSpawner cs = Host.Load();
        Host.Run("select 2");
        Host.Run("confirm");
        Host.Run("key N");
        Host.Run("key W");
        Assert.Single(cs.StepStack);

        Host.Run("key P");
        Host.Run("confirm");
        Assert.Empty(cs.StepStack);
        Host.Run("key N");
        Host.Run("key B");

        Assert.Empty(cs.record);
        Assert.Empty(cs.StepStack);
    }
}
