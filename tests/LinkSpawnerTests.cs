/*
 * Drives the link spawner through Host commands and checks three things: links of a chain appear
 * one per frame up to eight, a fresh build clears queued reactions, and Enter finishes a chain
 * once one link has reacted. Scene.Frames is given a condition and a frame limit, and the tests
 * assert that it returns true.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LinkSpawnerTests
{
    [Fact]
    public void AChainGetsOneLinkAFrame()
    {
        CubeSpawner cs = Host.Load();
        Host.Run("select 23");
        Host.Run("floor 2");
        Host.Run("confirm");
        // Right after the confirm only the first link exists, and one wait adds a second.
        Assert.Single(cs.linkSpawner.LINKS);
        Host.Run("wait");
        Assert.Equal(2, cs.linkSpawner.Count());

        // Eight more waits leave the count at eight, so the chain stops growing at eight links.
        Host.Run("wait 8");

        Assert.Equal(8, cs.linkSpawner.Count());
        Assert.Equal("1.dATP", cs.linkSpawner.LINKS[0].Title);
        Assert.Equal("2.dGTP", cs.linkSpawner.LINKS[7].Title);
    }

    [Fact]
    public void ANewBuildDropsTheQueuesOfAReactionStillPlaying()
    {
        LinkSpawner ls = Scene.Build(19).linkSpawner;
        Host.Run("wait 5");
        Host.Run("key P");
        Host.Run("key Return");
        Host.Run("wait 30");
        Assert.NotEmpty(ls.TargetSelected);

        Host.Run("confirm");

        // The confirm must empty the target queue and reset every noLagging entry's doreaction to
        // -1.
        Assert.Empty(ls.TargetSelected);
        Assert.All(ls.noLagging, n => Assert.Equal(-1, n.doreaction));
    }

    [Fact]
    public void AfterOneLinkReactsEnterCompletesTheChain()
    {
        LinkSpawner ls = Scene.Build(19).linkSpawner;
        Host.Run("wait 10");

        // L's frame as CubeSpawner.Update runs it, but letting an exception through.
        Input.SetFrame(new[] { KeyCode.L });
        ls.Execute();
        Assert.True(Scene.Frames(() => ls.LINKS[0].LOCK, 1000));
        Host.Run("wait 10");
        Host.Run("key Return");

        // Enter must lock every link and drain both queues within 2000 frames.
        Assert.True(Scene.Frames(() => ls.LINKS.All(l => l.LOCK) && ls.TargetSelected.Count == 0 && ls.noLagging.Count == 0, 2000));
    }
}
