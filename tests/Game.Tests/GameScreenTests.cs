/*
 * Drives the screens through the text front end: Click requires a clickable target, Do sends
 * commands such as type and wait, and Show returns the displayed lines, which the tests check by
 * substring and regex. SetupNewGame and StartNewGame replay the login, setup, story and loading
 * steps that several tests share, starting from Host.Start's fresh data folder and seed 1. Tests
 * then compare the shown text with GameData, CreateGameManager and the map manager, and use Page
 * to read activeSelf for objects whose state Show doesn't give.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Host;

/// <summary>
/// The screens that start and show a game, driven from the start command by clicks and typing.
/// </summary>
public class GameScreenTests
{
    /// <summary>
    /// Path prefixes as Show prints them; an iu segment sits between each page and its widgets.
    /// </summary>
    const string QG = "UIRoot/QuickGame/iu/";
    const string Plots = "UIRoot/ShowPlots/iu/";
    const string Main = "UIRoot/GameMainUI/iu/";
    const string Map = "UIRoot/GameMainUI/iu/Map/iu/Content/";
    const string Guide = "UIRoot/GameGuide/iu/";

    /// <summary>From the login screen through the setup's two pages to the story.</summary>
    static void SetupNewGame()
    {
        // Login opens the setup; Continue reaches page two, and Complete, which only page two
        // shows, starts the story.
        Click("UIRoot/LoginUI/BtnQuickGame");
        Click(QG + "BtnContinue");
        Click(QG + "BtnComplete");
    }

    /// <summary>A new game by the screens: setup, the four story parts, the loading page.</summary>
    static void StartNewGame()
    {
        Host.Start();
        SetupNewGame();
        // Eight clicks cover the four story parts, since one click finishes a part's typing and
        // the next moves on; the wait then lets Loading reach the game screen.
        for (int i = 0; i < 8; i++)
            Click(Plots + "BtnClickScreen");
        Do("wait 7");
    }

    static GameObject Page(string path)
    {
        // Returns the GameObject under the UI root, for tests that check activeSelf directly.
        return UISingletonBase<GameUIManager>.Instance.transform.Find(path).gameObject;
    }

    /// <summary>The setup's highlighted picks: the images shown under their own name.</summary>
    static string[] Picked(string shown)
    {
        // Show prints an image's path followed by its sprite in brackets; a highlighted pick shows
        // a sprite named like its object, which the backreference matches, so "/ImgMan (ImgMan)"
        // yields ImgMan while "/ImgCloth (Male_Body_Police)" is skipped.
        return Regex.Matches(shown, @"/(Img\w+) \(\1\)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    internal static string SquarePath(MapSquare square)
    {
        // The map manager's coordinates name the square's button under the map content.
        int x, y;
        GameManager.GetMapSquareManager().GetSquaresPos(square, out x, out y);
        return Map + "Square_" + x + "_" + y;
    }

    [Fact]
    public void NewGameSetupPicksLeaderCityAndRules()
    {
        Host.Start();
        Click("UIRoot/LoginUI/BtnQuickGame");
        // Page one as first shown: the date tag, the leader's name filled in, a non-empty city
        // name, the default male police figure, and no Complete button.
        string shown = Show();
        Assert.Contains(QG + "TxtTag \"2050年1月1日\"", shown);
        Assert.Contains(QG + "Content/Name/InputFieldName <input: " + CreateGameManager.m_LeadPlayer.m_strName + ">", shown);
        Assert.Matches(Regex.Escape(QG + "Content/Page1/CityName/InputFieldName <input: ") + @"\S+>", shown);
        Assert.Contains(QG + "HeadIcon/Mask/ImgCloth (Male_Body_Police)", shown);
        Assert.DoesNotContain("BtnComplete", shown);
        Assert.Equal(new[] { "ImgMan", "ImgPolice", "ImgDog" }, Picked(shown));

        // Typing writes the leader's name at once; the pen button then replaces it, and the field
        // shows the new name.
        Do("type " + QG + "Content/Name/InputFieldName 林峰");
        Assert.Equal("林峰", CreateGameManager.m_LeadPlayer.m_strName);
        Click(QG + "Content/Name/BtnPen");
        Assert.NotEqual("林峰", CreateGameManager.m_LeadPlayer.m_strName);
        Assert.Contains("InputFieldName <input: " + CreateGameManager.m_LeadPlayer.m_strName + ">", Show());
        Click(QG + "Content/Page1/CityName/BtnPen");
        Do("type " + QG + "Content/Page1/CityName/InputFieldName 青石镇");

        // The sex and profession picks each change the cloth sprite, whose name joins both.
        Click(QG + "Content/Sex/ImgWoman/BtnSelect");
        Assert.Contains(QG + "HeadIcon/Mask/ImgCloth (Female_Body_Police)", Show());
        Assert.Equal(Player.PlayerSex.PlayerSex_Female, CreateGameManager.m_LeadPlayer.m_Sex);
        Click(QG + "Content/Page1/Proffession/ImgWorker/BtnSelect");
        Assert.Contains(QG + "HeadIcon/Mask/ImgCloth (Female_Body_Worker)", Show());
        string face = CreateGameManager.m_LeadPlayer.m_HeadImage + CreateGameManager.m_LeadPlayer.m_Hairmage;
        // The face is random, so the test clicks up to 20 times until the head or the hair differs
        // from the start.
        for (int i = 0; i < 20 && face == CreateGameManager.m_LeadPlayer.m_HeadImage + CreateGameManager.m_LeadPlayer.m_Hairmage; i++)
            Click(QG + "HeadIcon/BtnSelect");
        shown = Show();
        Assert.Contains("Mask/ImgFace (" + CreateGameManager.m_LeadPlayer.m_HeadImage + ")", shown);
        Assert.Contains("ImgFace/ImgHair (" + CreateGameManager.m_LeadPlayer.m_Hairmage + ")", shown);
        Assert.NotEqual(face, CreateGameManager.m_LeadPlayer.m_HeadImage + CreateGameManager.m_LeadPlayer.m_Hairmage);
        Click(QG + "Content/Page1/Weapon/ImgHandGun/BtnSelect");
        // The handgun pick selects equipment template 3004.
        Assert.Equal(3004, CreateGameManager.selectedEquip.m_TemplateData.id);
        Assert.Equal(new[] { "ImgWoman", "ImgWorker", "ImgHandGun" }, Picked(Show()));

        // Page two keeps the sex pick highlighted beside its own defaults; Back returns to page
        // one with the typed city kept.
        Click(QG + "BtnContinue");
        shown = Show();
        Assert.Contains(QG + "Content/Page2/CitySize/ImgBig/BtnSelect [button]", shown);
        Assert.Contains(QG + "BtnBack [button]", shown);
        Assert.DoesNotContain("Page1", shown);
        Assert.Equal(new[] { "ImgWoman", "ImgSmall", "ImgEasy" }, Picked(shown));
        Click(QG + "BtnBack");
        shown = Show();
        Assert.Contains("<input: 青石镇>", shown);
        Assert.DoesNotContain("Page2", shown);
        Click(QG + "BtnContinue");
        Click(QG + "Content/Page2/CitySize/ImgBig/BtnSelect");
        Click(QG + "Content/Page2/GameDifficulty/ImgDifficult/BtnSelect");
        Assert.Equal(new[] { "ImgWoman", "ImgBig", "ImgDifficult" }, Picked(Show()));
        // Complete hands the picks over: the big size maps to CityType_Large and Difficult to
        // GameDifficulty_Hard.
        Click(QG + "BtnComplete");

        shown = Show();
        Assert.DoesNotContain("UIRoot/QuickGame", shown);
        Assert.DoesNotContain("UIRoot/LoginUI", shown);
        Assert.Contains(Plots + "BtnClickScreen", shown);
        Assert.Equal("青石镇", CreateGameManager.m_CityName);
        Assert.Equal((int)Thing.CityType.CityType_Large, CreateGameManager.m_CityLevel);
        Assert.Equal((int)Chapter.GameDifficulty.GameDifficulty_Hard, CreateGameManager.m_GameDifficulty);
        Assert.Equal(Player.PlayerClass.PlayerClass_Worker, CreateGameManager.m_LeadPlayer.m_Class);
    }

    [Fact]
    public void OpeningStoryTypesFourPartsThenStartsTheGame()
    {
        Host.Start();
        SetupNewGame();
        var texts = ConfigManager.Instance.GetGamePlotTexts();
        // After one second of typing, part one's text is a strict prefix of its configured text,
        // and part two isn't shown yet.
        Do("wait 1");
        string typed = Regex.Match(Show(), Regex.Escape(Plots + "Texts/TxtDescribe1 \"") + "([^\"]*)\"").Groups[1].Value;
        Assert.True(typed.Length > 0 && typed.Length < texts[0].Length && texts[0].StartsWith(typed), typed);
        Assert.DoesNotContain("TxtDescribe2", Show());
        Assert.True(Page("ShowPlots/iu/Spines/SpinePlot1").activeSelf);
        Assert.False(Page("ShowPlots/iu/Spines/SpinePlot2").activeSelf);

        // The first click finishes the typing; the second moves to part two, whose text isn't
        // typed yet, and switches the spine animation.
        Click(Plots + "BtnClickScreen");
        Assert.Contains(Plots + "Texts/TxtDescribe1 \"" + texts[0] + "\"", Show());
        Click(Plots + "BtnClickScreen");
        string shown = Show();
        Assert.DoesNotContain("TxtDescribe1", shown);
        Assert.DoesNotContain(texts[1], shown);
        Assert.False(Page("ShowPlots/iu/Spines/SpinePlot1").activeSelf);
        Assert.True(Page("ShowPlots/iu/Spines/SpinePlot2").activeSelf);
        // Ten seconds without clicks move the story on to part three by itself.
        Do("wait 10");
        Assert.Contains(Plots + "Texts/TxtDescribe3 \"", Show());
        Assert.False(Page("ShowPlots/iu/Spines/SpinePlot2").activeSelf);

        // Four more clicks end the story; Loading opens, and the city data and the leader in the
        // player list are already set before it finishes.
        for (int i = 0; i < 4; i++)
            Click(Plots + "BtnClickScreen");
        shown = Show();
        Assert.DoesNotContain("UIRoot/ShowPlots", shown);
        Assert.Contains("UIRoot/Loading/iu/Slider", shown);
        Assert.Equal(CreateGameManager.m_CityName, GameData.G_City_Name);
        Assert.Equal(GameData.G_CfgCitySize[0], GameData.G_City_Size);
        Assert.Contains(CreateGameManager.m_LeadPlayer, GameManager.GetPlayerManager().m_listPlayer);

        // Seven seconds finish the loading: GameScene is active, day 0 is shown, and the game
        // screen's music plays.
        Do("wait 7");
        shown = Show();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("UIRoot/Loading", shown);
        Assert.Contains(Main + "Top/TxtDay \"第0天\"", shown);
        Assert.Contains("BGM: GameMainUI", shown);
    }

    [Fact]
    public void GameScreenShowsTheCityEndsTheDayAndOpensSquares()
    {
        StartNewGame();
        // Closes the first-time guide that opens over the new game's screen.
        Click(Guide + "BtnClose");
        string shown = Show();
        Assert.Contains(Main + "Top/TxtDay \"第0天\"", shown);
        // The top bar's figures come from GameData; the held-building count reads 4.
        Assert.Contains(Main + "Top/Survivor/TxtAmount \"" + GameData.G_iCurrentPeople + "/" + GameData.G_iMaxPeople + "\"", shown);
        Assert.Contains(Main + "Top/Food/TxtAmount \"" + GameData.G_iFoods + "\"", shown);
        Assert.Contains(Main + "Top/Food/TxtAdd \"" + GameData.G_iAddFoods + "\"", shown);
        Assert.Contains(Main + "Top/Danger/TxtAmount \"" + GameData.G_iDanger + "%\"", shown);
        Assert.Contains(Main + "Top/Building/TxtAmount \"4\"", shown);
        Assert.Contains(Main + "Top/Happiness/TxtAmount \"" + GameData.G_iHappiness + "\"", shown);

        var squares = GameManager.GetMapSquareManager().TotalBuilds;
        // Each building has one map button, and each shows its name and a state label that follows
        // m_state.
        Assert.Equal(squares.Count, Regex.Matches(shown, Regex.Escape(Map) + @"Square_\d+_\d+ \[button").Count);
        foreach (MapSquare s in squares)
        {
            string state = s.m_state == MapSquare.MapSquareState.MapSquareState_Have ? "已占领"
                : s.m_state == MapSquare.MapSquareState.MapSquareState_Spy ? "已侦察" : "未侦察";
            Assert.Contains(SquarePath(s) + "/TxtName \"" + s.m_TemplateData.name + "\"", shown);
            Assert.Contains(SquarePath(s) + "/TxtState \"" + state + "\"", shown);
        }

        // The search shows the scouted squares' icons; a second click hides them.
        Assert.DoesNotContain("/Icons/", shown);
        Click(Main + "BtnSearch");
        // A scouted square with zombies is one that must get a zombie icon while search is on.
        MapSquare scouted = squares.First(s => s.m_state == MapSquare.MapSquareState.MapSquareState_Spy && s.m_iNumZombies > 0);
        Assert.Contains(SquarePath(scouted) + "/Icons/ImgZombies (Map_Zombies)", Show());
        Click(Main + "BtnSearch");
        Assert.DoesNotContain("/Icons/", Show());

        // Clicking a square opens its task page; after that page closes, a guide is closed too.
        Click(SquarePath(scouted));
        Assert.Contains("UIRoot/Task/iu/TxtName \"" + scouted.m_TemplateData.name + "\"", Show());
        Click("UIRoot/Task/iu/BtnClose");
        Click(Guide + "BtnClose");

        // Ending the day moves to day 1 and turns Next off while the day's pages wait; a click on
        // it is refused and the day stays at 1.
        Click(Main + "BtnNext");
        shown = Show();
        Assert.Contains(Main + "Top/TxtDay \"第1天\"", shown);
        Assert.Contains(Main + "Top/Food/TxtAmount \"" + GameData.G_iFoods + "\"", shown);
        Assert.Contains(Main + "BtnNext [button off]", shown);
        Assert.EndsWith("the button is off", Do("click " + Main + "BtnNext"));
        Assert.Equal(1, GameData.G_iDay);

        // The day can be ended again once its pages are answered.
        Plot plot;
        // Answers the current plot's result until the run is no longer a Plot, at most ten times;
        // after a short wait, Next is clickable again.
        for (int i = 0; i < 10 && (plot = GameManager.GetGameManager().currentRun as Plot) != null; i++)
            plot.m_ResultData.m_YesOrNoBackCall(true);
        Do("wait 0.1");
        Assert.Contains(Main + "BtnNext [button]", Show());
    }

    [Fact]
    public void FirstTimeTipsShowOnceAndNotWhenHintsAreOff()
    {
        StartNewGame();
        // The welcome text is built from the city name, the survivor count and the building count.
        Assert.Contains(Guide + "TxtContent \"欢迎来到" + GameData.G_City_Name + "。你和" + GameData.G_iCurrentPeople + "名幸存者守着4个街区，这里就是最后的安全区。\\n城中共有"
            + GameManager.GetMapSquareManager().TotalBuilds.Count + "处建筑", Show());
        Click(Guide + "BtnClose");
        Assert.DoesNotContain(Guide, Show());

        var held = GameManager.GetMapSquareManager().m_listHaveSquare;
        MapSquare farm = held.First(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm);
        // The first farm click shows a one-time farm tip with the food store in it.
        Click(SquarePath(farm));
        Assert.Contains(Guide + "TxtContent \"农场每天产出食物。现在的食物储备是" + GameData.G_iFoods + "，", Show());
        Click(Guide + "BtnClose");
        Click("UIRoot/Task/iu/BtnClose");
        GameData.UpdateHappiness(5);
        // The short wait lets a frame pass, so the tip for the changed happiness can appear.
        Do("wait 0.1");
        Assert.Contains(Guide + "TxtContent \"幸福度现在是" + GameData.G_iHappiness + "。", Show());
        Click(Guide + "BtnClose");
        // A second farm click opens only the task page, since the farm tip shows once.
        Click(SquarePath(farm));
        string shown = Show();
        Assert.Contains("UIRoot/Task/iu/TxtName", shown);
        Assert.DoesNotContain(Guide, shown);
        Click("UIRoot/Task/iu/BtnClose");

        // Turning the game guide off in the settings keeps the police square's first tip from
        // showing.
        Click(Main + "BtnSet");
        Click("UIRoot/SetUI/iu/Content/GameGuide/Select");
        Click("UIRoot/SetUI/iu/BtnClose");
        Click(SquarePath(held.First(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Police)));
        shown = Show();
        Assert.Contains("UIRoot/Task/iu/TxtName", shown);
        Assert.DoesNotContain(Guide, shown);
    }

    [Fact]
    public void AchievementsShowWhichWinEndingsPastGamesReached()
    {
        Host.Start();
        // A win ending is recorded before the achievement page opens, and only Item2, the matching
        // ending, reads reached.
        GameManager.GetGameManager().CallGameOver(GameOverType.Win_AirportAway);
        Click("UIRoot/LoginUI/Achievement/Select");
        string shown = Show();
        const string A = "UIRoot/GameAchievementView/iu/";
        Assert.Contains(A + "TxtTag \"成就\"", shown);
        Assert.Contains(A + "TxtDescribe \"" + GameText.GetTextByType("Tag_Achievement") + "\"", shown);
        Assert.Contains(A + "Content/Item1/TxtName \"光复全城\"", shown);
        Assert.Contains(A + "Content/Item1/TxtState \"未达成\"", shown);
        Assert.Contains(A + "Content/Item2/TxtName \"飞离末日\"", shown);
        Assert.Contains(A + "Content/Item2/TxtState \"已达成\"", shown);
        Assert.Contains(A + "Content/Item3/TxtState \"未达成\"", shown);
        Assert.Contains(A + "Content/Item4/TxtName \"摧毁母巢\"", shown);
        Assert.Contains(A + "Content/Item4/TxtState \"未达成\"", shown);
        Click(A + "BtnClose");
        Assert.DoesNotContain("GameAchievementView", Show());
    }

    [Fact]
    public void SettingsInTheGameReturnToTheLoginScreen()
    {
        StartNewGame();
        // Host.Start set this folder, and the settings' Return writes GameGuide3.dat under its
        // LocalConfig folder.
        string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        Click(Guide + "BtnClose");
        Click(Main + "BtnSet");
        string shown = Show();
        // During a game the settings offer saving and returning, but no quit button.
        Assert.Contains("UIRoot/SetUI/iu/BtnSaveGame [button]", shown);
        Assert.Contains("UIRoot/SetUI/iu/BtnReturn [button]", shown);
        Assert.DoesNotContain("BtnQuitGame", shown);

        Click("UIRoot/SetUI/iu/BtnReturn");
        Assert.True(File.Exists(Path.Combine(dir, "LocalConfig", "GameGuide3.dat")));
        // Return goes through loading back to the Login scene, where only the login page is open.
        Do("wait 7");
        shown = Show();
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.Contains("UIRoot/LoginUI/BtnQuickGame [button]", shown);
        Assert.DoesNotContain("GameMainUI", shown);
        Assert.DoesNotContain("SetUI", shown);
    }
}
