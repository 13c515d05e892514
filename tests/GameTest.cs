using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, with the scenes registered and its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "zombie-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        GameScenes.Register();
        Host.Reset();
    }

    public void Dispose()
    {
        // A script's exception, which Unity logs and goes on from, fails the test.
        var errors = string.Join("\n", Host.Errors);
        Host.Reset();
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
        Assert.True(errors.Length == 0, errors);
    }
}
