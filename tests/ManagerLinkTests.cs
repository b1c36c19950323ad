/*
 * Tests the manager link that groups molecules into a compound. It checks the build order and
 * spacing, a scripted reaction that empties its queued angles and locks, and cancelling by a new
 * build. It also covers stepping through molecules with M, recording with F and turning about a
 * fulcrum with T. Each test builds a scene through Scene.Build and drives it with Host key, click
 * and wait commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagerLinkTests
{
    [Fact]
    public void ACompoundIsBuiltFromItsMolecules()
    {
        ManagerLink l = Scene.Build(15).managerLink;

        Assert.Equal(new[] { "1.adenine'", "1.deoxyribose'", "1.phosphoric acid3" }, l.MANAGERS.Select(m => m.Name));
        // Each molecule's nearest block lies 50 further along z than the one before: 15, 65, then
        // 115.
        Assert.Equal(new[] { 15f, 65f, 115f }, l.MANAGERS.Select(m => m.POOLS.Min(p => p.GetTransformPosition().z)));
    }

    [Fact]
    public void AReactionPlaysItsScriptedStepsAndLocks()
    {
        CubeSpawner cs = Scene.Build(15);
        ManagerLink l = cs.managerLink;
        Host.Run("key Return");
        // Enter starts the reaction at once and queues its target angles; startR only clears once
        // they have played out.
        Assert.True(l.startR);
        Assert.NotEmpty(l.TargetAnglesPosition);

        Assert.True(Scene.Frames(() => !l.startR, 1000));

        Assert.Empty(l.TargetAnglesPosition);
        Assert.True(l.LOCK);
        Assert.All(l.MANAGERS, m => Assert.Empty(m.TargetAngles));
    }

    [Fact]
    public void ANewBuildDropsAReactionStillPlaying()
    {
        CubeSpawner cs = Scene.Build(15);
        ManagerLink l = cs.managerLink;
        Host.Run("key P");
        Host.Run("key Return");
        // Thirty frames after P and Enter the reaction is still queued, so the confirm below meets
        // it mid-play.
        Host.Run("wait 30");
        Assert.NotEmpty(l.TargetAnglesPosition);

        Host.Run("confirm");

        Assert.False(l.startR);
        Assert.Empty(l.TargetAnglesPosition);
    }

    [Fact]
    public void MSelectsTheNextMoleculeAndStartsItsReaction()
    {
        CubeSpawner cs = Scene.Build(15);
        ManagerLink l = cs.managerLink;
        Host.Run("key M");
        Assert.Same(l.MANAGERS[0], l.SelectedManager);
        Assert.True(l.MANAGERS[0].LOCK);
        // Waits until the first molecule's turns finish and waitSize is zero before pressing M
        // again.
        Assert.True(Scene.Frames(() => l.MANAGERS[0].TargetAngles.Count == 0 && cs.waitSize == 0, 1000));

        Host.Run("key M");

        Assert.Same(l.MANAGERS[1], l.SelectedManager);
        Assert.True(l.MANAGERS[1].LOCK);
        Assert.NotEmpty(l.MANAGERS[1].TargetAngles);
    }

    [Fact]
    public void FRecordsOneStepAMolecule()
    {
        CubeSpawner cs = Scene.Build(15);

        Host.Run("key F");

        Assert.Equal(3, cs.StepStack.Count);
        // The stack is last-in first-out, so its steps come out in the reverse of MANAGERS order.
        Assert.Equal(cs.managerLink.MANAGERS.AsEnumerable().Reverse(), cs.StepStack.Select(s => s.controllerM));
        // The newest record joins the last molecule's name, a block id and a position with colons.
        Assert.Equal("1.phosphoric acid3:1.H:(-15, 0, 125)", cs.record.Peek());
    }

    [Fact]
    public void TTurnsTheSelectedMoleculeAboutTheMiddleClickedBlock()
    {
        CubeSpawner cs = Scene.Build(15);
        PoolManager m = cs.managerLink.MANAGERS[0];
        Host.Run("key N");
        // A middle click (button 2) on the first block's screen point must set a fulcrum.
        Vector3 spot = Camera.main.WorldToScreenPoint(m.POOLS[0].GetTransformPosition());
        Host.Run($"click 2 {spot.x} {spot.y}");
        Assert.NotNull(cs.fulcrum);
        // The turn centre is taken from GetFulcrumPosition for the fulcrum's position.
        Vector3 star = m.GetFulcrumPosition(cs.fulcrum.GetTransformPosition());
        Vector3[] before = m.POOLS.Select(p => p.GetTransformPosition()).ToArray();

        Host.Run("key T");

        for (int i = 0; i < before.Length; i++)
        {
            // T must turn every block 45 degrees about the forward axis through that centre.
            Scene.Near(star + Quaternion.AngleAxis(45, Vector3.forward) * (before[i] - star), m.POOLS[i].GetTransformPosition());
        }
    }
}
