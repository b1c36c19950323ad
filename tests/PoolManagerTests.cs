/*
 * Tests a single molecule built from blocks. It checks where the blocks are placed, a reaction
 * played to its locked end, axis selection and the turn keys, and resizing a block between levels.
 * It also covers mirroring while locked, and dragging and scrolling a selected block. Screen
 * output from Host.Run is checked by substring, positions and rotations go through Scene.Near, and
 * cubes are found by name through Scene.Named and Scene.Count.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PoolManagerTests
{
    [Fact]
    public void AMoleculeIsBuiltFromItsBlocks()
    {
        CubeSpawner cs = Host.Load();
        Host.Run("select 5");
        string screen = Host.Run("confirm");

        // Repeated elements are numbered per element, and the two H are listed before O.
        Assert.Equal(new[] { "1.H", "2.H", "1.O" }, cs.poolManager.POOLS.Select(p => p.ID));
        // The hydrogens sit 10 apart on x, with the oxygen 10 further back on z, midway between
        // them.
        Scene.Near(new Vector3(-5, 0, -25), cs.poolManager.POOLS[0].GetTransformPosition());
        Scene.Near(new Vector3(5, 0, -25), cs.poolManager.POOLS[1].GetTransformPosition());
        Scene.Near(new Vector3(0, 0, -35), cs.poolManager.POOLS[2].GetTransformPosition());
        // The confirm hides the menu and shows the top text.
        Assert.Contains("menu: hidden", screen);
        Assert.Contains("top text: shown", screen);
    }

    [Fact]
    public void AReactionPlacesTheBlocksPlaysTheirTurnsAndLocks()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key Return");
        // STOP holds while the reaction plays and is clear again once the turns finish.
        Assert.True(cs.poolManager.STOP);

        Assert.True(Scene.Frames(() => cs.poolManager.TargetAngles.Count == 0, 1000));
        // The lock signal object is active at the end.
        Assert.True(cs.lockSignal.gameObject.activeSelf);

        PoolManager m = cs.poolManager;
        // The reaction moves 1.H to the origin and 2.H to (1, -1, 1).
        Scene.Near(Vector3.zero, m.POOLS.First(p => p.ID == "1.H").GetTransformPosition());
        Scene.Near(new Vector3(1, -1, 1), m.POOLS.First(p => p.ID == "2.H").GetTransformPosition());
        // The right-axis -90 plays first, then the up-axis -180, each turning the other way.
        Quaternion turned = Quaternion.AngleAxis(90, Vector3.right) * Quaternion.AngleAxis(180, Vector3.up);
        Scene.Near(turned * Vector3.forward, Scene.Named("1.H_0").rotation * Vector3.forward);
        Assert.False(m.STOP);
        Assert.True(m.LOCK);
    }

    [Fact]
    public void AxisAndTurnKeysTurnTheSelectedBlock()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key N");
        // Each A press moves the axis through forward, right and up in turn, and shows only the
        // matching axis line.
        string[] shown = { "AxisLineZ", "AxisLineX", "AxisLineY" };
        Vector3[] axes = { Vector3.forward, Vector3.right, Vector3.up };
        for (int i = 0; i < 3; i++)
        {
            Host.Run("key A");
            Assert.Equal(axes[i], cs.rotationAxis);
            Assert.Equal(new[] { shown[i] }, cs.axisLines.Where(l => l.activeSelf).Select(l => l.name));
        }

        // The top text shows block, axis and angle; with the up axis, plus gives 45.
        Assert.Contains("top text: 1.H:up:45", Host.Run("key KeypadPlus"));
        Host.Run("wait 50");

        // After 50 frames the block has turned -45 degrees about up and targetAngle is back to
        // zero.
        Scene.Near(Quaternion.AngleAxis(-45, Vector3.up) * Vector3.forward, Scene.Named("1.H_0").rotation * Vector3.forward);
        Assert.Equal(0, cs.targetAngle);
    }

    [Fact]
    public void ResizingRebuildsTheBlockAtItsNewLevel()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key N");
        Host.Run("key KeypadPlus");
        Host.Run("wait 5");
        // Plus rebuilds the block at a larger level: 64 = 4³ cubes, then 216 = 6³ after the next
        // press.
        Assert.Equal(64, Scene.Count("1.H_"));
        // The axis lines are redrawn for the new level.
        Assert.Equal("(0.2, 3, 0.2)", cs.axisLines[0].transform.localScale.ToString());
        Host.Run("key KeypadPlus");
        Host.Run("wait 5");
        Assert.Equal(216, Scene.Count("1.H_"));
        // Each level widens the line by 0.1 and lengthens it by 1.
        Assert.Equal("(0.3, 4, 0.3)", cs.axisLines[0].transform.localScale.ToString());

        // Level 3 reads inner levels that hydrogen's configuration does not list; its colour bands
        // still move.
        string colours = Host.Run("show 1.H_");
        Host.Run("wait 100");
        // The colour output must differ after 100 frames.
        Assert.NotEqual(colours, Host.Run("show 1.H_"));

        Host.Run("key KeypadMinus");
        Host.Run("wait 5");
        // Minus brings the block back to 64 cubes.
        Assert.Equal(64, Scene.Count("1.H_"));
    }

    [Fact]
    public void LockingLetsIMirrorEveryBlockThroughTheSelectedOne()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key N");
        Host.Run("key D");
        // D toggles the lock, and the LOCK label shows on the next frame.
        Assert.Contains("LOCK: shown", Host.Run("wait"));
        Host.Run("key A");
        Host.Run("key A");

        Host.Run("key I");

        Scene.Near(new Vector3(-5, 0, -25), cs.poolManager.POOLS[0].GetTransformPosition());
        // The other block is mirrored through the selected one on x: 2 × (-5) - 5 = -15.
        Scene.Near(new Vector3(-15, 0, -25), cs.poolManager.POOLS[1].GetTransformPosition());
        // The mirror record names the block, the axis and mirroring, and a mirroring step is
        // pushed.
        Assert.Equal("1.H:right:mirroring\n", cs.record.Peek());
        Assert.Equal(CubeSpawner.StepDoType.mirroring, cs.StepStack.Peek().doType);
        Host.Run("key D");
        Assert.Contains("LOCK: hidden", Host.Run("wait"));
    }

    [Fact]
    public void DraggingOnTheFloorMovesTheBlockAndTheWheelRaisesIt()
    {
        CubeSpawner cs = Scene.Build(2);
        Host.Run("key N");
        Vector3 spot = Camera.main.WorldToScreenPoint(new Vector3(10, 0, 0));

        // While dragging, the selected block follows the floor point under the cursor.
        Host.Run($"drag {spot.x} {spot.y}");
        Scene.Near(new Vector3(10, 0, 0), cs.poolManager.SelectedPool.GetTransformPosition());
        Host.Run($"release {spot.x} {spot.y}");
        Host.Run("wait 5");
        Host.Run("scroll 1");

        // After release, one wheel notch raises it by 1 on y, while the other block stays put.
        Scene.Near(new Vector3(10, 1, 0), cs.poolManager.SelectedPool.GetTransformPosition());
        Scene.Near(new Vector3(5, 0, -25), cs.poolManager.POOLS[1].GetTransformPosition());
    }
}
