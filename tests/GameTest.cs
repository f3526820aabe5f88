using System;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

// The stand-ins' statics are shared by all tests
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh scene, built by the start's own method, with fresh PlayerPrefs and the
// server's initial balances; what the game prints is its screen.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter screen = new StringWriter();

    protected GameTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        PlayFabClientAPI.VirtualCurrency = PlayFabClientAPI.InitialDeposits();
        Console.SetOut(screen);
        Program.BuildScene();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string[] Lines => screen.ToString().Split(Environment.NewLine);

    protected void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.True(Program.Do(line), line);
        }
    }

    // A round played with Hi, landing the six face up: it always wins
    protected void Win()
    {
        Play("DiceController.HiButton", "land 4", "wait 3");
    }

    protected void Restart()
    {
        Engine.Clear();
        Program.BuildScene();
        Play("wait 0.1");
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static int Balance(string currency)
    {
        return PlayFabClientAPI.VirtualCurrency[currency];
    }
}
