using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's statics outlive scene loads, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh engine with its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saves = Directory.CreateTempSubdirectory("game-test").FullName;
    /// <summary>What the stand-ins print (an ad shown, a leaderboard shown) during the test.</summary>
    protected readonly StringWriter output = new StringWriter();

    /// <summary>A fresh launch: the engine reset, and the game's statics at their defaults.</summary>
    protected GameTest()
    {
        Engine.Reset(saves, "Stage");
        Console.SetOut(output);
        foreach (Type type in typeof(PlayerController).Assembly.GetTypes())
            for (Type t = type; t != null && !t.IsGenericTypeDefinition && t.Assembly == type.Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
    }

    public void Dispose()
    {
        Engine.Reset(saves);
        Directory.Delete(saves, true);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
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

    /// <summary>The player's attack box strikes the target the given number of times, a frame each.</summary>
    protected static void Hit(GameObject target, int times)
    {
        GameObject hit = Stage.Box("HitBox", "Hit", "Default", 0, 0, 0.5f, 0.5f, true);
        for (int i = 0; i < times; i++)
        {
            hit.transform.position = target.transform.position;
            hit.GetComponent<BoxCollider2D>().enabled = false;
            hit.GetComponent<BoxCollider2D>().enabled = true;
            Engine.Step();
        }
        UnityEngine.Object.Destroy(hit);
    }
}
