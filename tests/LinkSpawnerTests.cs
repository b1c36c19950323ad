using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LinkSpawnerTests
{
    // Runs frames until the condition holds; false when it still does not after the limit.
    private static bool Frames(Func<bool> done, int limit)
    {
        for (int i = 0; i < limit && !done(); i++)
        {
            Host.Run("wait");
        }
        return done();
    }

    [Fact]
    public void AfterOneLinkReactsEnterCompletesTheChain()
    {
        CubeSpawner cs = Host.Load();
        LinkSpawner ls = cs.linkSpawner;
        Host.Run("select 19");
        Host.Run("confirm");
        Host.Run("wait 10");

        // L's frame as CubeSpawner.Update runs it, but letting an exception through.
        Input.SetFrame(new[] { KeyCode.L });
        ls.Execute();
        Assert.True(Frames(() => ls.LINKS[0].LOCK, 1000));
        Host.Run("wait 10");
        Host.Run("key Return");

        Assert.True(Frames(() => ls.LINKS.All(l => l.LOCK) && ls.TargetSelected.Count == 0 && ls.noLagging.Count == 0, 2000));
    }
}
