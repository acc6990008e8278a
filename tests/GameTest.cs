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

    public void Dispose()
    {
        Host.Log = Console.WriteLine;
    }
}
