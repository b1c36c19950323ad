/*
 * Checks that N selects blocks in turn and shows their axis lines, and that Escape or a left click
 * clears the selection and hides the lines. It also checks that cancelling clears the chosen axis,
 * so a later turn key records nothing.
 */
using UnityEngine;
using Xunit;

public class SelectionTests
{
    [Fact]
    public void NSelectsABlockAndEscapeOrRightClickClearsIt()
    {
        CubeSpawner cs = Scene.Build(2);
        // N moves on through the blocks, so the second round selects the second one.
        foreach (var (cancel, id, x) in new[] { ("key Escape", "1.H", -5), ("click 1 960 540", "2.H", 5) })
        {
            Host.Run("key N");
            Assert.Equal(id, cs.poolManager.SelectedPool.ID);
            Assert.All(cs.axisLines, l => Assert.True(l.activeSelf));
            // The second axis line is centred on the selected block, at its x.
            Scene.Near(new Vector3(x, 0, -25), cs.axisLines[1].transform.position);

            Host.Run(cancel);

            Assert.Null(cs.poolManager.SelectedPool);
            Assert.All(cs.axisLines, l => Assert.False(l.activeSelf));
        }
    }

    [Fact]
    public void CancellingASelectionClearsTheChosenAxis()
    {
        CubeSpawner cs = Scene.Build(19);
        Host.Run("wait 10");
        Host.Run("key N");
        Host.Run("key A");
        Host.Run("key Escape");

        Host.Run("key KeypadPlus");

        // With the axis cleared, plus records no step.
        Assert.Empty(cs.record);
        Assert.Empty(cs.StepStack);
        // P still opens the menu afterwards.
        Assert.Contains("menu: shown", Host.Run("key P"));
    }
}
