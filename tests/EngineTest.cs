using System;
using System.IO;
using UnityEngine;

// The engine stand-in is one global world, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine and an empty save folder. The folder is the same for every test, since
/// the game's plain singletons keep the paths they first saw.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected static readonly string SaveFolder = Directory.CreateTempSubdirectory("game-test").FullName;

    protected EngineTest()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = SaveFolder;
        foreach (string file in Directory.GetFiles(SaveFolder))
        {
            File.Delete(file);
        }
        PlayerPrefs.DeleteAll();
    }

    public virtual void Dispose()
    {
        EngineLoop.Quit();
        EngineLoop.Reset();
    }
}
