using System;
using System.IO;
using UnityEngine;

// The engine stand-in is one global world, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine, with a save folder of its own.</summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
    }
}
