/*
 * Test helper: boots the game as the host does (boot scene, temporary save folder, seeded Random)
 * after putting every singleton of the game back to a new instance, so each test starts from a
 * fresh process's state. Tests run one at a time: the engine stand-in is one global state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameRun
{
    static readonly Assembly Game = typeof(GameMain).Assembly;

    /// <summary>A new, empty save folder.</summary>
    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Resets the engine stand-in and every singleton of the game; the assets are the shipped ones
    /// unless a test gives its own folder.</summary>
    public static void Reset(string saveFolder, string assetsRoot = null, int seed = 1)
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = saveFolder;
        EngineHost.AssetsRoot = assetsRoot ?? Path.Combine(AppContext.BaseDirectory, "assets");
        EngineHost.RegisterAssembly(Game);
        UnityEngine.Random.InitState(seed);
        foreach (Type type in Game.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object current = field.GetValue(null);
                if (field.IsLiteral || field.FieldType != type || current == null || current is UnityEngine.Object)
                    continue;
                object fresh = Activator.CreateInstance(type, true);
                if (!field.IsInitOnly)
                    field.SetValue(null, fresh);
                else
                    for (Type t = type; t != null; t = t.BaseType)
                        foreach (FieldInfo member in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            member.SetValue(current, member.GetValue(fresh));
            }
        ((IDictionary)typeof(AssetBundleManager).GetField("AssetBundleDictionary", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        XPointEvent.ExcuteCallBackState = false;
    }

    /// <summary>Boots the boot scene and runs until the map scene is set up.</summary>
    public static void Boot(string saveFolder, int seed = 1)
    {
        Reset(saveFolder, null, seed);
        EngineHost.LoadBootScene("Boot");
        EngineHost.Wait(3);
    }

    public static CLocalPlayerData Player => CPlayerController.GetInstance().PlayerData;

    /// <summary>The active node at that path, which must exist.</summary>
    public static GameObject Node(string path)
    {
        GameObject node = EngineHost.Find(path);
        Assert.True(node != null, "no active node " + path);
        return node;
    }

    public static string Text(string path) => Node(path).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>The errors the game logged since the last reset.</summary>
    public static string[] Errors => EngineHost.Errors.ToArray();
}
