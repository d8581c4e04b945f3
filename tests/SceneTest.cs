using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Language;
using UnityEngine;
using Xunit;

// The code keeps static state (singleton, static event, PlayerPrefs).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds what a scene holds, as Unity loads it, and destroys it after each test.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly List<GameObject> objects = new List<GameObject>();

    protected SceneTest()
    {
        SteamManager.Initialized = false;
    }

    // Sets a private serialized field, as Unity's serializer does.
    protected static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    protected static LaungageScritableObject BuiltIn(string id, string json)
    {
        var asset = ScriptableObject.CreateInstance<LaungageScritableObject>();
        Serialize(asset, "id", id);
        Serialize(asset, "textAssets", new TextAsset(json));
        return asset;
    }

    protected GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        objects.Add(gameObject);
        return gameObject;
    }

    /// <summary>
    /// Wakes an LEManager with the saved language code ("" for none) and waits until English has
    /// loaded or failed and the start-up's own change has been raised (or the current language failed).
    /// </summary>
    protected LEManager StartManager(string savedCode, params LaungageScritableObject[] builtIn)
    {
        PlayerPrefs.SetString("SavedLangCode", savedCode);
        var laungageFiles = ScriptableObject.CreateInstance<LaungageFiles>();
        Serialize(laungageFiles, "allLaungageBuildIn", builtIn.ToList());
        var managerObject = Inactive("LEManager");
        var manager = managerObject.AddComponent<LEManager>();
        manager.laungageFiles = laungageFiles;
        bool changed = false;
        LEManager.OnLanguageChanged += () => changed = true;
        managerObject.SetActive(true);
        var english = laungageFiles.GetLaungageById("en-US");
        WaitUntil(() => (english.Load || english.LoadingFail) && (changed || manager.CurrentLaungageFail));
        return manager;
    }

    protected static void WaitUntil(Func<bool> condition)
    {
        var stopwatch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(5), "timed out waiting");
            Thread.Sleep(10);
        }
    }

    public void Dispose()
    {
        foreach (var gameObject in objects)
            UnityEngine.Object.Destroy(gameObject);
        SteamManager.Initialized = false;
    }
}
