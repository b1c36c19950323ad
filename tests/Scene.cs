using System;
using System.Linq;
using UnityEngine;

// What the tests read off the scene that the host loaded.
public static class Scene
{
    // Loads the scene, picks the menu entry and confirms it.
    public static CubeSpawner Build(int entry)
    {
        CubeSpawner cs = Host.Load();
        Host.Run($"select {entry}");
        Host.Run("confirm");
        return cs;
    }

    public static Transform Named(string name) =>
        UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).First(t => t.name == name);

    public static int Count(string prefix) =>
        UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Count(t => t.name.StartsWith(prefix));

    // Runs frames until the condition holds; false when it still does not after the limit.
    public static bool Frames(Func<bool> done, int limit)
    {
        for (int i = 0; i < limit && !done(); i++)
        {
            Host.Run("wait");
        }
        return done();
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Xunit.Assert.Equal(expected.x, actual.x, 3);
        Xunit.Assert.Equal(expected.y, actual.y, 3);
        Xunit.Assert.Equal(expected.z, actual.z, 3);
    }
}
