// Shared set-up: each test starts from an empty scene with the shipped data, as the program does.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected static readonly string Data = Path.Combine(Path.GetTempPath(), "GameTests");

    protected GameTest()
    {
        Engine.Reset();
        Scenes.Setup(Data);
        MetaManager.Instance.Init(true);
    }

    public virtual void Dispose()
    {
        Engine.Reset();
    }

    /// <summary>Builds the first scene, presses the login button and runs into the main scene.</summary>
    protected static MainUI Login()
    {
        Scenes.BuildStart();
        Engine.Step();
        Click("LoginButton");
        Engine.Step();
        Engine.Step();
        return UnityEngine.Object.FindObjectOfType<MainUI>();
    }

    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
    }

    protected static void Click(Component button)
    {
        button.GetComponent<Button>().onClick.Invoke();
    }
}
