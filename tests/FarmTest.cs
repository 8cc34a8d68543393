// What every test shares: a fresh engine, a temporary persistentDataPath and the player's scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class FarmTest : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory("farm").FullName;

    protected FarmTest()
    {
        EngineLoop.Clear();
        Application.persistentDataPath = dir;
        GameManager.isReset = false;
        Time.timeScale = 1;
        UnbiasedTime.Instance.timeOffset = 0;
        // The game's random draws (where a seed flies from, which piece a box gives) repeat from run to run.
        UnityEngine.Random.InitState(7);
    }

    protected static GameManager Gm => GameManager.Instance;

    /// <summary>Builds a scene as the player does and runs its first frame.</summary>
    protected void Load(int scene = 1)
    {
        Scenes.Start(scene);
        EngineLoop.Tick(0.02f);
    }

    /// <summary>A new session on the same save: the engine starts afresh and the farm loads again.</summary>
    protected void Restart()
    {
        EngineLoop.Clear();
        Application.persistentDataPath = dir;
        Load();
    }

    /// <summary>Runs the given seconds of frames at the game's frame rate.</summary>
    protected static void Run(float seconds) => Program.Wait(seconds);

    /// <summary>Typed input, as the user would give it to the player; a click that throws fails the test.</summary>
    protected static void Input(string line)
    {
        var w = line.Split(' ');
        if (w[0].Contains('.')) Program.Call(w[0], w.Skip(1).ToArray());
        else Program.Run(line);
    }

    /// <summary>A tap on the ground's lock, then on the first product card (the ground's own crop).</summary>
    protected static void Plant(int i)
    {
        Input($"ground{i}.OnClickLock");
        Gm.choseProductControl.itemChoseProducts[0].ClickMe();
    }

    public void Dispose()
    {
        EngineLoop.Clear();
        Directory.Delete(dir, true);
    }
}
