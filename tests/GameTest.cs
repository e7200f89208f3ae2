using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine stand-in with its own PlayerPrefs file, and the game's static
/// state as a new start leaves it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(Folder);
        PlayerPrefs.FilePath = Path.Combine(Folder, "prefs.txt");
        Host.Reset();
        GameManager.IsPlaying = true;
        SettingsController.ReadSettings();
    }

    /// <summary>A running object with a component of type T.</summary>
    protected static T Make<T>(string name = null, string tag = "Untagged") where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name) { tag = tag };
        return go.AddComponent<T>();
    }

    /// <summary>Registers a level of the build list, built by the given code on load.</summary>
    protected static void Level(string name, Action build)
    {
        Host.AddLevel(name, build);
    }

    public virtual void Dispose()
    {
        Host.Reset();
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }
}
