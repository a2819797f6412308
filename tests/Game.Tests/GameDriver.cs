using System;
using System.Collections.Generic;
using System.IO;
using GameUI;
using UIContent;
using UnityEngine;

/// <summary>
/// Plays a game through CreateGameManager and GameManager as the screens do: listens on the UI
/// event center and, when asked, answers each result form with Yes.
/// </summary>
class GameDriver
{
    public readonly List<UIEventID> Sent = new List<UIEventID>();
    public readonly List<FormData> Forms = new List<FormData>();
    public readonly List<FormData> Waiting = new List<FormData>();
    public GameOverType? Over;
    public bool AutoAnswer = true;

    /// <summary>Each test starts from its own folder, a reset engine and a seeded random.</summary>
    public GameDriver(int seed = 1)
    {
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        EngineLoop.Reset();
        UnityEngine.Random.InitState(seed);
        UIEventCenter center = UISingletonBase<UIEventCenter>.Instance;
        center.AddEventListen(UIEventID.UIEventID_MainInfo, e => Sent.Add(UIEventID.UIEventID_MainInfo));
        center.AddEventListen(UIEventID.UIEventID_StartNext, e => Sent.Add(UIEventID.UIEventID_StartNext));
        center.AddEventListen(UIEventID.UIEventID_PlotEnd, e => OnForm(UIEventID.UIEventID_PlotEnd, ((MissionEndEvent)e).FormData));
        center.AddEventListen(UIEventID.UIEventID_MissionEnd, e => OnForm(UIEventID.UIEventID_MissionEnd, ((MissionEndEvent)e).FormData));
        center.AddEventListen(UIEventID.UIEventID_GameOverTips, e => OnForm(UIEventID.UIEventID_GameOverTips, ((GameOverTipsEvent)e).Form));
        center.AddEventListen(UIEventID.UIEventID_ZombiesAttack, e => OnForm(UIEventID.UIEventID_ZombiesAttack, ((ZombiesAttackDataEvent)e).mformData));
        center.AddEventListen(UIEventID.UIEventID_GameOver, e =>
        {
            Sent.Add(UIEventID.UIEventID_GameOver);
            Over = ((GameOverEvent)e).OverType;
        });
    }

    void OnForm(UIEventID id, FormData form)
    {
        Sent.Add(id);
        Forms.Add(form);
        if (AutoAnswer)
            form.m_YesOrNoBackCall(true);
        else
            Waiting.Add(form);
    }

    /// <summary>The setup screen's calls, then the start.</summary>
    public static void NewGame(int cityLevel, int difficulty, int equipId)
    {
        CreateGameManager.UICreateLeadPlayer();
        CreateGameManager.UISetLeadPlayerClass(Player.PlayerSex.PlayerSex_Female, Player.PlayerClass.PlayerClass_Scientist);
        CreateGameManager.UISetLeadPlayerEquip(equipId);
        CreateGameManager.SetCityAttribute("临江", cityLevel, difficulty);
        CreateGameManager.StartGame();
    }

    /// <summary>Delivers the queued UI events (and whatever answering them sends).</summary>
    public void Pump()
    {
        for (int i = 0; i < 3; i++)
            EngineLoop.Frame();
    }

    /// <summary>Ends the day as the game screen does and answers what it shows.</summary>
    public void PlayDay()
    {
        GameManager.GetGameManager().Run();
        Pump();
    }

    public static int TotalZombies()
    {
        int total = 0;
        foreach (MapSquare s in GameManager.GetMapSquareManager().TotalBuilds)
            total += s.m_iNumZombies;
        return total;
    }
}
