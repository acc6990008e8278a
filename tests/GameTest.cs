using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine: no objects, scenes, prefs or input.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Host.Log = null;
        Host.TouchScreen = true;
    }

    /// <summary>Plays each again from an empty engine, on a device with a mouse and no touch screen.</summary>
    protected static void PlayWithAMouse(params Action[] plays)
    {
        foreach (Action play in plays)
        {
            Host.Reset();
            Host.TouchScreen = false;
            play();
        }
    }

    public void Dispose()
    {
        Host.Log = Console.WriteLine;
    }
}
