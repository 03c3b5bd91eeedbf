using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's statics outlive scene loads, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh engine with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saves = Directory.CreateTempSubdirectory("game-test").FullName;

    protected GameTest()
    {
        Engine.Reset(saves, "Stage");
    }

    public void Dispose()
    {
        Engine.Reset(saves);
        Directory.Delete(saves, true);
    }

    /// <summary>Steps the frame loop until the condition holds; fails after the given time.</summary>
    protected static void RunUntil(Func<bool> condition, float seconds = 10)
    {
        for (float t = 0; !condition(); t += 1f / 60f)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Step();
        }
    }
}
