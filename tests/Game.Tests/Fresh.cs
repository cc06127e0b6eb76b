using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// An empty engine for the tests that call the game's classes directly.
/// </summary>
static class Fresh
{
    public static void Start()
    {
        Engine.Reset();
    }

    /// <summary>Runs frames until the condition holds, the network included; fails after the game time given.</summary>
    public static void Until(Func<bool> done, float seconds = 30)
    {
        var wall = DateTime.UtcNow.AddSeconds(20);
        for (float t = 0; !done(); t += 1 / 30f)
        {
            Assert.True(t < seconds && DateTime.UtcNow < wall, "timed out waiting");
            if (Engine.Busy)
                System.Threading.Thread.Sleep(2);
            Engine.Frame(1 / 30f);
        }
    }
}
