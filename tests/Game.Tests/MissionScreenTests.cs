using System;
using System.IO;
using System.Linq;
using GameUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Host;

/// <summary>
/// The screens of a day, played by clicks on the text front end: a square's page from the map,
/// the team page, mission results, events and raids.
/// </summary>
public class MissionScreenTests
{
    const string Main = "UIRoot/GameMainUI/iu/";
    const string TaskPage = "UIRoot/Task/iu/";
    const string Team = "UIRoot/AssignPerson/iu/";
    const string Settle = "UIRoot/TaskSettleView/iu/";
    const string Event = "UIRoot/RandomEventView/iu/";
    const string Raid = "UIRoot/ZombiesAttack/iu/";

    static void StartGame()
    {
        Host.StartGame(Player.PlayerClass.PlayerClass_Worker);
    }

    static bool Shown(string line)
    {
        return Lines().Contains(line);
    }

    /// <summary>The text a shown object carries, or null when it is not shown.</summary>
    static string TextOf(string path)
    {
        string line = Lines().FirstOrDefault(l => l.StartsWith(path + " \""));
        return line == null ? null : line.Substring(path.Length + 2, line.Length - path.Length - 3);
    }

    static bool CanClick(MapSquare square)
    {
        int x, y;
        GameManager.GetMapSquareManager().GetSquaresPos(square, out x, out y);
        return GameManager.GetMapSquareManager().CanClick(x, y);
    }

    /// <summary>The path of the offered mission button labelled with this name.</summary>
    static string MissionButton(string name)
    {
        string line = Lines().First(l => l.StartsWith(TaskPage + "InexistenceTask/Temp(Clone)") && l.EndsWith("/TxtDescribe \"" + name + "\""));
        return line.Substring(0, line.IndexOf("/TxtDescribe"));
    }

    /// <summary>The team page's row of the index-th survivor it lists (idle ones, in the survivors' order).</summary>
    static string SurvivorRow(int index)
    {
        return Team + "Survivors/Mask/Content/Temp(Clone)" + (index > 0 ? "#" + (index + 1) : "");
    }

    /// <summary>Answers the page the day shows now (result, event, notice, raid), else waits; leaves
    /// the pages under keep alone.</summary>
    static void AnswerPage(string keep = "-")
    {
        string[] show = Lines();
        foreach (string button in new[] { Settle + "ImageRoot/BtnComplete", Event + "ImageRoot/BtnComplete",
            Event + "ImageRoot/ExtraButtonRoot/BtnYes", "UIRoot/GameOverTips/iu/BtnClose", Raid + "Top/Root/ImageBlack" })
        {
            if (!button.StartsWith(keep) && show.Contains(button + " [button]"))
            {
                Do("click " + button);
                return;
            }
        }
        Do("wait 2");
    }

    /// <summary>Plays on by clicks (ending days, answering pages) until the line is shown.</summary>
    static void PlayUntil(string line, string keep)
    {
        for (int i = 0; i < 100 && !Lines().Any(l => l.StartsWith(line)); i++)
        {
            if (Shown(Main + "BtnNext [button]"))
                Do("click " + Main + "BtnNext");
            else
                AnswerPage(keep);
        }
        Assert.Contains(Lines(), l => l.StartsWith(line));
    }

    /// <summary>Answers what the day still shows until the next day can start.</summary>
    static void FinishDay()
    {
        for (int i = 0; i < 40 && !Shown(Main + "BtnNext [button]"); i++)
            AnswerPage();
        Assert.True(Shown(Main + "BtnNext [button]"));
    }

    [Fact]
    public void ASquaresPageShowsItsStateLevelsAndOfferedMissions()
    {
        StartGame();
        // A scouted square with zombies: it can't be reclaimed yet.
        MapSquare square = GameManager.GetMapSquareManager().TotalBuilds.First(s => s.m_state == MapSquare.MapSquareState.MapSquareState_Spy && s.m_iNumZombies > 0 && CanClick(s));

        Do("click " + GameScreenTests.SquarePath(square));

        Assert.Equal(square.m_TemplateData.name, TextOf(TaskPage + "TxtName"));
        string survivors, food, zombies;
        square.SurvivorNumLevel(out survivors);
        square.FoodOrEquipNumLevel(out food);
        square.ZombersNumLevel(out zombies);
        Assert.Equal(survivors, TextOf(TaskPage + "Explore/LeftContent/TxtContent"));
        Assert.Equal(food, TextOf(TaskPage + "Explore/MiddleContent/TxtContent"));
        Assert.Equal(zombies, TextOf(TaskPage + "Explore/RightContent/TxtContent"));
        foreach (BaseMission mission in square.GetBuildMenuItems())
        {
            string button = MissionButton(mission.m_MissionTemplate.name);
            bool can = mission.CanExecute();
            Assert.True(Shown(button + (can ? " [button]" : " [button off]")));
            Assert.Equal(mission.m_executeDeniedReason, TextOf(button + "/SelectDescribe/TxtSelectDescribe"));
        }
        Assert.Contains(Lines(), l => l.StartsWith(TaskPage) && l.EndsWith("[button off]"));

        // A held square shows its description instead of the levels.
        MapSquare held = GameManager.GetMapSquareManager().m_listHaveSquare[0];
        Do("click " + GameScreenTests.SquarePath(held));
        Assert.Equal(held.m_TemplateData.name, TextOf(TaskPage + "TxtName"));
        Assert.Equal(held.m_TemplateData.doc, TextOf(TaskPage + "Recover/TxtDescribe"));
        Assert.Null(TextOf(TaskPage + "Explore/LeftContent/TxtContent"));

        Do("click " + TaskPage + "BtnClose");
        Assert.DoesNotContain(Lines(), l => l.StartsWith(TaskPage));
    }

    [Fact]
    public void TheTeamPageStaffsStartsCancelsAndChangesAMission()
    {
        StartGame();
        MapSquare square = GameManager.GetMapSquareManager().TotalBuilds.First(s => s.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy && CanClick(s));
        Player first = GameManager.GetPlayerManager().GetIdlePlayer()[0];
        Player second = GameManager.GetPlayerManager().GetIdlePlayer()[1];
        string firstRow = SurvivorRow(0), secondRow = SurvivorRow(1);
        Do("click " + GameScreenTests.SquarePath(square));

        // Picking and unpicking moves the assessment; cancelling starts nothing.
        Do("click " + MissionButton("清理"));
        Assert.Equal("清理", TextOf(Team + "TxtTaskName"));
        Assert.Contains(Lines(), l => l.EndsWith("\"附近僵尸：?\""));
        Assert.Contains(Lines(), l => l.EndsWith("\"预计消灭僵尸：0\""));
        Do("click " + firstRow);
        Assert.True(Shown(firstRow + "/ImgSelect (ImgSelect)"));
        Assert.DoesNotContain(Lines(), l => l.EndsWith("\"预计消灭僵尸：0\""));
        Do("click " + firstRow);
        Assert.Contains(Lines(), l => l.EndsWith("\"预计消灭僵尸：0\""));
        Do("click " + firstRow);
        Do("click " + Team + "BtnCancel");
        Assert.DoesNotContain(Lines(), l => l.StartsWith(Team));
        Assert.Null(square.m_currentMission);
        Assert.Equal(Player.PlayerState.PlayerState_Idle, first.m_State);
        Assert.Null(first.m_currentMission);

        // Confirming starts it: the square's page and the map show it.
        Do("click " + MissionButton("侦查"));
        Do("click " + firstRow);
        Do("click " + Team + "BtnConfirm");
        Assert.Equal("侦查", TextOf(TaskPage + "ExistenceTask/TxtTaskName"));
        Assert.Equal(square.m_currentMission.m_iNeedDays.ToString(), TextOf(TaskPage + "ExistenceTask/Day/TxtAmount"));
        Assert.Equal("1", TextOf(TaskPage + "ExistenceTask/People/TxtAmount"));
        Assert.Equal("侦查", TextOf(GameScreenTests.SquarePath(square) + "/TxtTask"));

        // Detail: the running mission's team is changed.
        Do("click " + TaskPage + "ExistenceTask/BtnDetail");
        Assert.True(Shown(firstRow + "/ImgSelect (ImgSelect)"));
        Do("click " + firstRow);
        Do("click " + secondRow);
        Do("click " + Team + "BtnConfirm");
        Assert.Equal(new[] { second }, square.m_currentMission.m_Executors);
        Assert.Null(first.m_currentMission);
    }

    [Fact]
    public void AMissionsResultPageShowsItsChangesAndCompleteMovesTheDayOn()
    {
        StartGame();
        // The town hall and the broken airport reclaim into story branches.
        MapSquare square = GameManager.GetMapSquareManager().m_listAdjoinSquare.First(s => s.m_currentMission == null
            && s.m_SquareType != MapSquare.MapSquareType.MapSquareType_TownHall && s.m_SquareType != MapSquare.MapSquareType.MapSquareType_BrokenAirport);
        square.m_iNumZombies = 0;
        square.m_iNumFoods = 10;
        Do("click " + GameScreenTests.SquarePath(square));
        Do("click " + MissionButton("收复"));
        for (int i = 0; i < 4; i++)
            Do("click " + SurvivorRow(i));
        Do("click " + Team + "BtnConfirm");
        string team = string.Join(" ", square.m_currentMission.m_Executors.Select(p => p.m_strName));
        Do("click " + TaskPage + "BtnClose");

        PlayUntil(Settle + "ImageRoot/BtnComplete [button]", Settle);

        ShowTextItem text = ConfigManager.Instance.GetBranchShowText((int)BaseMission.MissionType.MissionType_Fortify, (int)square.m_SquareType);
        Assert.Equal(text.title, TextOf(Settle + "TxtRoot/TxtTaskName"));
        Assert.Equal("+5", TextOf(Settle + "ButtomContent/Mask/Content/Food/TxtAmount"));
        Assert.Equal("+1", TextOf(Settle + "ButtomContent/Mask/Content/Building/TxtAmount"));
        Assert.Equal(team, TextOf(Settle + "TxtRoot/TxtRoleName"));
        Assert.Equal(square.m_TemplateData.name, TextOf(Settle + "RightContent/Mask/Content/Temp(Clone)/TxtName"));
        // The building's card shows its building only; the page one picture and one tag.
        string[] shown = Lines();
        Assert.Contains(shown, l => l.StartsWith(Settle + "RightContent/Mask/Content/Temp(Clone)/Building/"));
        Assert.DoesNotContain(shown, l => l.Contains("Temp(Clone)/Survivor") || l.Contains("Temp(Clone)/Equip"));
        Assert.Single(shown, l => l.StartsWith(Settle + "ImageRoot/TaskTag/"));
        Assert.Single(shown, l => l.StartsWith(Settle + "ImageRoot/ButtomTag/"));

        Do("click " + Settle + "ImageRoot/BtnComplete");
        Assert.DoesNotContain(Lines(), l => l.StartsWith(Settle));
        Assert.Equal("已占领", TextOf(GameScreenTests.SquarePath(square) + "/TxtState"));
        Assert.Null(TextOf(GameScreenTests.SquarePath(square) + "/TxtTask"));
        FinishDay();
    }

    [Fact]
    public void EventPagesShowTheirTextChoicesAndNotices()
    {
        StartGame();

        // A choice: Yes leads to its branch and cost.
        PlotManager.Instance.CreatePlot<PlotGiveMeFive>(true);
        Do("click " + Main + "BtnNext");
        Assert.Equal(ConfigManager.Instance.GetBranchShowText((int)Plot.PlotID.GiveMeFive, 0).content, TextOf(Event + "TxtRoot/ScrollRect/Mask/TxtContent"));
        Assert.True(Shown(Event + "ImageRoot/ExtraButtonRoot/BtnNo [button]"));
        // Only the "nothing happened" page carries its tag.
        Assert.DoesNotContain(Lines(), l => l.StartsWith(Event + "ImageRoot/ImgContentTag"));
        Do("click " + Event + "ImageRoot/ExtraButtonRoot/BtnYes");
        Assert.Equal(ConfigManager.Instance.GetBranchShowText((int)Plot.PlotID.GiveMeFive, 1).content, TextOf(Event + "TxtRoot/ScrollRect/Mask/TxtContent"));
        Assert.Equal("-15", TextOf(Event + "ButtomContent/Mask/Content/Food/TxtAmount"));
        Assert.True(Shown(Event + "ImageRoot/BtnComplete [button]"));
        FinishDay();

        // No leads to the other branch.
        PlotManager.Instance.CreatePlot<PlotHaveHappy>(true);
        Do("click " + Main + "BtnNext");
        Do("click " + Event + "ImageRoot/ExtraButtonRoot/BtnNo");
        Assert.Equal(ConfigManager.Instance.GetBranchShowText((int)Plot.PlotID.HaveFun, 2).content, TextOf(Event + "TxtRoot/ScrollRect/Mask/TxtContent"));
        FinishDay();

        // A notice opens GameOverTips, which closes on its button.
        PlotManager.Instance.CreatePlot<PlotNeedHospital>(true);
        PlayUntil("UIRoot/GameOverTips/iu/TxtTitle", "UIRoot/GameOverTips/");
        ShowTextItem notice = ConfigManager.Instance.GetBranchShowText((int)Plot.PlotID.MoreHospitalToResearch, 0);
        Assert.Equal(notice.title, TextOf("UIRoot/GameOverTips/iu/TxtTitle"));
        Assert.Equal(notice.content, TextOf("UIRoot/GameOverTips/iu/TxtContent"));
        Do("click UIRoot/GameOverTips/iu/BtnClose");
        Assert.DoesNotContain(Lines(), l => l.StartsWith("UIRoot/GameOverTips/iu/"));
    }

    [Fact]
    public void TheRaidPageWarnsFightsShowsTheOutcomeAndItsCloseButtonMovesTheDayOn()
    {
        StartGame();
        // Idle survivors this strong hold the raid.
        foreach (Player p in GameManager.GetPlayerManager().m_listPlayer)
            p.m_iAttack = 100;
        int raids = GameData.ZombiesRandomAtkCount;
        // Day 3 brings the first raid unless a burning sun keeps it off; later days bring one by chance.
        PlayUntil("audio (singleton) GameUI.GameAudioManager/Warning", Raid);

        // The fight plays; the numbers, the outcome and the close button come after it.
        Do("wait 4");
        Assert.Contains(Lines(), l => l.EndsWith("fight1: fight1") || l.EndsWith("fight2: fight2"));
        Assert.False(Shown(Raid + "Top/Root/ImageBlack [button]"));

        Do("wait 8");
        int defense, zombies;
        Assert.True(int.TryParse(TextOf(Raid + "Top/Root/Defense/TxtAmount"), out defense));
        Assert.True(int.TryParse(TextOf(Raid + "Top/Root/Zombies/TxtAmount"), out zombies));
        Assert.Equal(GameManager.GetGameManager().CalculateDefense(), defense);
        Assert.InRange(zombies, 1, defense);
        Assert.True(GameData.KillZombiesCount >= zombies);
        string[] show = Lines();
        Assert.Equal(3, show.Count(l => l.StartsWith(Raid + "Top/Root/Result/Content/TxtTemp(Clone)")));
        Assert.Contains(Raid + "Top/Root/Result/ImgSuccess (ImgSuccess)", show);
        Assert.Contains(Raid + "Top/Root/ImageBlack [button]", show);

        Do("click " + Raid + "Top/Root/ImageBlack");
        Assert.DoesNotContain(Lines(), l => l.StartsWith(Raid));
        Assert.Equal(raids + 1, GameData.ZombiesRandomAtkCount);
        FinishDay();

        // A raid with a death and an injury: when the injury plays out, the death goes too.
        FormData lost = new FormData(ShowType.ZombiesAttack) { ShowText = "a#b", ZombieAttackSuccess = 1 };
        lost.UpdateAttriItem(AttriType.Defense, 1);
        lost.UpdateAttriItem(AttriType.Zombies, 9);
        lost.m_DeathPlayers.Add(GameManager.GetPlayerManager().m_listPlayer[0]);
        lost.m_InjuredPlayers.Add(GameManager.GetPlayerManager().m_listPlayer[1]);
        UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_ZombiesAttack, new UIContent.ZombiesAttackDataEvent(lost));
        Do("wait 12");
        Assert.True(Shown(Raid + "Top/Root/ImageBlack [button]"));
        Transform special = UISingletonBase<GameUIManager>.Instance.transform.Find("ZombiesAttack/iu/Top/Root/SpecialSpine");
        Assert.False(special.Find("SpineDie1").gameObject.activeSelf || special.Find("SpineDie2").gameObject.activeSelf);
    }
}
