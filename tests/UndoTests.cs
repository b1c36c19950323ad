/*
 * Tests B as undo. It puts a turned or moved block back and pops both the record and the step
 * stack. A new build starts an empty stack, so B has nothing to undo after it. When there is
 * nothing to undo, B lets the rest of the frame run.
 */
using System;
using UnityEngine;
using Xunit;

public class UndoTests
{
    [Fact]
    public void UndoTurnsABlockBackWhereItWas()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key N");
        Host.Run("key A");
        Assert.Contains("top text: 1.H:forward:45", Host.Run("key KeypadPlus"));
        Host.Run("wait 50");
        // A rotation whose w is ±1 is the identity, so this shows the block turned, and the check
        // after B shows it turned back.
        Assert.NotEqual(1, Math.Abs(Scene.Named("1.H_0").rotation.w), 3);

        Host.Run("key B");

        Assert.Equal(1, Math.Abs(Scene.Named("1.H_0").rotation.w), 4);
        // Undo pops both the record and the step.
        Assert.Empty(cs.record);
        Assert.Empty(cs.StepStack);
    }

    [Fact]
    public void ANewBuildStartsANewUndoStack()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key N");
        Host.Run("key W");
        Assert.Single(cs.StepStack);

        Host.Run("key P");
        Host.Run("confirm");
        // The new build empties the stack, so the B below finds nothing to undo.
        Assert.Empty(cs.StepStack);
        Host.Run("key N");
        Host.Run("key B");

        Assert.Empty(cs.record);
        Assert.Empty(cs.StepStack);
    }

    [Fact]
    public void NoStepIsRecordedOrUndoneWhereNothingActs()
    {
        // Repeats the checks for three different builds.
        foreach (int entry in new[] { 2, 15, 19 })
        {
            CubeSpawner cs = Scene.Build(entry);
            Host.Run("wait 10");
            Host.Run("key N");
            Host.Run("key A");

            // Unlocked, I mirrors nothing, so it records nothing.
            Host.Run("key I");
            Assert.Empty(cs.StepStack);

            // B with no step is ignored, and the frame goes on to turn the view.
            float view = Camera.main.transform.position.x;
            Host.Run("key B LeftArrow");
            Assert.NotEqual(view, Camera.main.transform.position.x);
        }
    }

    [Fact]
    public void UndoPutsARecordedBlockBack()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key N");
        // W records the selected block's position before it is moved.
        Assert.Contains("top text: 1.H:(-5, 0, -25)", Host.Run("key W"));
        Vector3 spot = Camera.main.WorldToScreenPoint(new Vector3(10, 0, 0));
        Host.Run($"drag {spot.x} {spot.y}");
        Scene.Near(new Vector3(10, 0, 0), cs.poolManager.SelectedPool.GetTransformPosition());

        Host.Run("key B");

        // B puts the block back at the recorded position and pops the record.
        Scene.Near(new Vector3(-5, 0, -25), cs.poolManager.SelectedPool.GetTransformPosition());
        Assert.Empty(cs.record);
    }
}
