using System;
using System.IO;
using GameUI;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's start (host/Program.cs) in a fresh data folder, a new game from it as the setup
/// screen and the story's end start one, and the text front end's commands as the screen tests
/// give them.
/// </summary>
static class Host
{
    /// <summary>The start in a fresh data folder; returns the folder.</summary>
    public static string Start()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        UnityEngine.Random.InitState(1); // the same map and names each run
        Restart();
        return dir;
    }

    /// <summary>Scene "Login", the UI root, a frame, in the same data folder.</summary>
    public static void Restart()
    {
        EngineLoop.Reset();
        GameUIManager root = UISingletonBase<GameUIManager>.Instance;
        EngineLoop.Frame();
    }

    /// <summary>The setup screen's calls, then Loading and StartGame as ShowPlots ends, up to the game screen.</summary>
    public static void StartGame(Player.PlayerClass leaderClass)
    {
        Start();
        GameUIManager root = UISingletonBase<GameUIManager>.Instance;
        CreateGameManager.UICreateLeadPlayer();
        CreateGameManager.UISetLeadPlayerClass(Player.PlayerSex.PlayerSex_Male, leaderClass);
        CreateGameManager.UISetLeadPlayerEquip(2001);
        CreateGameManager.SetCityAttribute("临江", 0, 1);
        root.PageOperation(UIPage.LoginUI, false);
        root.PageOperation(UIPage.Loading, true);
        CreateGameManager.StartGame();
        Do("wait 10");
    }

    public static string Do(string command)
    {
        return TextFrontEnd.Execute(command);
    }

    public static string Show()
    {
        return Do("show");
    }

    /// <summary>The shown lines.</summary>
    public static string[] Lines()
    {
        return Show().Split('\n');
    }

    /// <summary>A click that must reach an active, clickable object.</summary>
    public static void Click(string path)
    {
        Assert.StartsWith("clicked", Do("click " + path));
    }
}
