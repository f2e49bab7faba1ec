using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// The engine stand-in is one static world: tests run one at a time, with their saves in a fresh folder.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    [ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
    }

    /// <summary>An empty level, no saves or settings, the game's statics as at start and a fixed random sequence.</summary>
    internal static void Clean()
    {
        Driver.LoadLevel(99);
        Driver.Tilt(0f, 0f);
        Driver.TouchUp();
        Driver.RunFrame(0f);
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
        Driver.ReloadPrefs();
        Driver.Exceptions.Clear();
        Player.ptFactor = 1;
        GameGlodal.Pause = false;
        GameGlodal.StorCurentType = StoreControler.ShowType.Weapons;
        ShipInput.SoundsState = ShipInput.MusicState = true;
        Time.timeScale = 1f;
        UnityEngine.Random.seed = 1;
    }

    /// <summary>A Player woken with the catalogue, as a scene holds it; it loads what an earlier one saved.</summary>
    internal static Player NewPlayer()
    {
        var go = new GameObject("Player");
        go.SetActive(false);
        var player = go.AddComponent<Player>();
        player.content = Resources.Load<Content>("Content");
        go.SetActive(true);
        return player;
    }
}
