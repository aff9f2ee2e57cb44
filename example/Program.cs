// The start: does the Unity player's part. It sets the paths and screen, builds the first scene,
// runs frames, presses the login button and prints what the main screen shows.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Setup(Path.Combine(Path.GetTempPath(), "GameData"));
        Scenes.BuildStart();
        Engine.Step();

        GameObject.Find("LoginButton").GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        Engine.Step();

        var main = UnityEngine.Object.FindObjectOfType<MainUI>();
        Console.WriteLine("Logged in as user {0}", PlayerData.Instance.UserId);
        Console.WriteLine("Main screen: page {0} ({1})", Array.FindIndex(main.m_MainPage, page => page != null && page.activeSelf), Array.Find(main.m_MainPage, page => page != null && page.activeSelf).name);
        Console.WriteLine("Exp {0}  Cash {1}  Diamonds {2}  Keys {3}", main.m_Star.text, main.m_Money.text, main.m_Diamond.text, main.m_Key.text);
    }
}
