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
        GameObject.Find("LoginButton").GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        Engine.Step();
        return UnityEngine.Object.FindObjectOfType<MainUI>();
    }

    /// <summary>A serialized or private field, as the inspector shows it.</summary>
    protected static T Field<T>(object target, string name)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return (T)field.GetValue(target);
            }
        }
        return default(T);
    }
}
