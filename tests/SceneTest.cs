using System;
using System.IO;
using DG.Tweening;
using Telretor.Platform;
using UnityEngine;
using Xunit;

// The engine's state is static and shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new player's scene, joined as the start joins it, and ended after the test.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly Scene scene;

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Firebase.Parameters.values.Clear();
        UnityEngine.Random.InitState(7);
        scene = new Scene();
    }

    public void Dispose()
    {
        scene.present.enabled = false;
        DOTween.KillAll();
    }

    /// <summary>What the stand-ins print while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
