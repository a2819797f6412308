/*
 * Drives the game through its screens with Host's Click, Show and Do, and reads the text that Show
 * returns. That text has one line per UI element: its path, then any text in quotes or a state in
 * brackets or parentheses. The tests cover the survivor list and its item editor, the information
 * pages, the save page, loading from the login screen, and the game-over screens. RowNames and
 * RowOf find list rows by the quoted name under a fixed scroll-list path, so the names used must
 * be unique.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameUI;
using UnityEngine;
using Xunit;
using static Host;

public class SurvivorAndSaveScreenTests
{
    /// <summary>
    /// Path prefixes of the rows in the survivor list, the save page and the load page. When
    /// several rows share a clone name, the later ones carry a "#2"-style suffix in the path.
    /// </summary>
    const string Rows = "UIRoot/SurvivorDetail/iu/LeftContent/Sivivor/ScrollRect/Mask/Content/";
    const string Slots = "UIRoot/SaveGameData/ScrollRect/ContentMask/Content/";
    const string LoadSlots = "UIRoot/LoadGameData/ScrollRect/ContentMask/Content/";

    /// <summary>
    /// Every test starts a fresh game as the police class.
    /// </summary>
    static void StartGame()
    {
        Host.StartGame(Player.PlayerClass.PlayerClass_Police);
    }

    /// <summary>The names in the survivor page's rows, top to bottom.</summary>
    static List<string> RowNames()
    {
        // For a line such as Rows + `X/TxtName "A"`, IndexOf finds the opening quote, Substring
        // keeps `A"`, and TrimEnd drops the closing quote, leaving A.
        return Show().Split('\n').Where(l => l.StartsWith(Rows) && l.Contains("/TxtName \""))
            .Select(l => l.Substring(l.IndexOf('"') + 1).TrimEnd('"')).ToList();
    }

    static string RowOf(string name)
    {
        // Cuts the matching line at "/TxtName" and returns the row's path prefix, so callers can
        // add "/BtnSelect" or "/ImgTag". First returns the first match and throws if there is
        // none.
        string line = Show().Split('\n').First(l => l.StartsWith(Rows) && l.EndsWith("/TxtName \"" + name + "\""));
        return line.Substring(0, line.IndexOf("/TxtName"));
    }

    [Fact]
    public void SurvivorsAndTheirItems()
    {
        StartGame();
        List<Player> players = GameManager.GetPlayerManager().m_listPlayer;
        Player leader = players[0], dead = players[1], busy = players[2], other = players[3];
        for (int i = 0; i < players.Count; i++)
            players[i].m_strName = "幸存者" + i; // random names may repeat; rows are found by name
        EquipManager equips = GameManager.GetEquipManager();
        // Three items are registered with the manager. The armor goes to one survivor and the bag
        // to the busy one. The pistol stays free.
        Equip pistol = equips.CreateEquipByTemplateID(3004);
        Equip armor = equips.CreateEquipByTemplateID(4001);
        Equip bag = equips.CreateEquipByTemplateID(4007);
        equips.AddEquip(pistol);
        equips.AddEquip(armor);
        equips.AddEquip(bag);
        other.AddEquip(armor);
        busy.AddEquip(bag);
        dead.UpdatePlayerState(Player.PlayerState.PlayerState_Death);
        MapSquare farm = GameManager.GetMapSquareManager().m_listHaveSquare.First(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm);
        BaseMission post = farm.GetBuildMenuItems()[0];
        // Sending this survivor on the farm's first build mission makes them busy.
        post.EditExecutorList(busy);
        post.MissionBegin();

        // the list, sorted by state; the first one's details
        Click("UIRoot/GameMainUI/iu/BtnSurvivor");
        List<string> rows = RowNames();
        // The list has one row per survivor, and the busy and the dead survivors sort last, in
        // that order. The detail pane opens on the top row.
        Assert.Equal(players.Count, rows.Count);
        Assert.Equal(new[] { busy.m_strName, dead.m_strName }, rows.Skip(rows.Count - 2));
        Assert.Contains(RowOf(dead.m_strName) + "/ImgTag (Died)", Show());
        Assert.Contains("SurvivorInformation/iu/Content/Property/TxtName \"" + rows[0] + "\"", Show());

        // the dead can't change items: a toast, and the list stays
        Click(RowOf(dead.m_strName) + "/BtnSelect");
        Assert.Contains("SurvivorInformation/iu/Content/Property/TxtName \"" + dead.m_strName + "\"", Show());
        Click("UIRoot/SurvivorDetail/iu/BtnEquip");
        Assert.Contains("\"该玩家处于特殊状态，不能编辑装备！\"", Show());
        // Refusing the dead survivor's item edit leaves the row order as it was.
        Assert.Equal(rows, RowNames());

        // the leader's items: free, worn, usable, others (greyed)
        Click(RowOf(leader.m_strName) + "/BtnSelect");
        Click("UIRoot/SurvivorDetail/iu/BtnEquip");
        Assert.Equal(new[] { "手枪", "猎犬", "防弹衣", "背包" }, RowNames());
        // The bag is worn by another survivor, so its button is shown off.
        Assert.Contains(RowOf("背包") + "/BtnSelect [button off]", Show());

        // put the pistol on, then take it off; the details follow
        Click(RowOf("手枪") + "/BtnSelect");
        // Putting the pistol on moves it below the second entry and fills the hand slot. The hand
        // picture then shows the pistol's template id.
        Assert.Equal(new[] { "猎犬", "手枪", "防弹衣", "背包" }, RowNames());
        Assert.Same(pistol, leader.m_EquipList[(int)Equip.Equip_Position.Equip_Position_Hand]);
        Assert.Contains("Hand/Male/ImgHandEquip (Equip_3004)", Show());
        Click(RowOf("手枪") + "/BtnSelect");
        // Taking it off restores the first order and empties the hand slot.
        Assert.Equal(new[] { "手枪", "猎犬", "防弹衣", "背包" }, RowNames());
        Assert.Null(leader.m_EquipList[(int)Equip.Equip_Position.Equip_Position_Hand]);
    }

    [Fact]
    public void InformationPages()
    {
        StartGame();
        MapSquare farm = GameManager.GetMapSquareManager().m_listHaveSquare.First(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm);
        BaseMission post = farm.GetBuildMenuItems()[0];
        // One survivor on a mission and Radio at 100 give the overview page and the science and
        // task pages something to list.
        post.EditExecutorList(GameManager.GetPlayerManager().m_listPlayer[1]);
        post.MissionBegin();
        GameManager.GetScienceManager().SetProgress(ScienceTech.Radio, 100);

        Click("UIRoot/GameMainUI/iu/BtnInformation");
        Assert.Contains("UIRoot/Information/iu/TxtCityName \"临江\"", Show());
        Assert.Contains("住房总数：" + GameData.G_iMaxPeople, Show());
        Assert.Contains("执行任务：1", Show());
        Click("UIRoot/Information/iu/Pages/BtnFood");
        Assert.Contains("库存：" + GameData.G_iFoods, Show());
        Click("UIRoot/Information/iu/Pages/BtnHappiness");
        Assert.Contains("当前幸福：" + GameData.G_iHappiness, Show());
        Click("UIRoot/Information/iu/Pages/BtnRisk");
        // The risk page must show the same total defense that the game manager calculates.
        Assert.Contains("总防御：" + GameManager.GetGameManager().CalculateDefense(), Show());
        Click("UIRoot/Information/iu/Pages/BtnScience");
        // The expected tech name is read from the build-menu config, the same way the page looks
        // it up.
        Assert.Contains("已完成：" + ConfigManager.Instance.BuildMenuConfig.GetItemById(40000 + (int)ScienceTech.Radio).name, Show());
        Click("UIRoot/Information/iu/Pages/BtnTask");
        // A task line shows the mission template's name, the square's name in brackets and the
        // number of survivors on it.
        Assert.Contains(post.m_MissionTemplate.name + "（" + farm.m_TemplateData.name + "）：1人", Show());
        Assert.Contains("已收复" + GameData.G_iCurrentBuilding + "/", Show());
    }

    [Fact]
    public void SaveFromTheSettings()
    {
        StartGame();
        Click("UIRoot/GameMainUI/iu/BtnSet");
        Click("UIRoot/SetUI/iu/BtnSaveGame");
        string slot = Slots + "Temp(Clone)";
        // Before any save, the first slot shows no day. There is one select button per stored save
        // info.
        Assert.DoesNotContain(slot + "/Content/Day/TxtAmount", Show());
        Assert.Equal(Save.LoadAllSaveInfos().Length, Lines().Count(l => l.StartsWith(Slots) && l.EndsWith("/Content/BtnSelect [button]")));

        // first click selects, second saves
        Click(slot + "/Content/BtnSelect");
        // The first click only selects, so nothing is written yet.
        Assert.False(Save.LoadAllSaveInfos()[0].enable);
        Click(slot + "/Content/BtnSelect");
        string shown = Show();
        Assert.Contains(slot + "/TxtName \"存档0\"", shown);
        Assert.Contains(slot + "/Content/Day/TxtAmount \"0\"", shown);
        Assert.Contains(slot + "/Content/People/TxtAmount \"" + GameData.G_iCurrentPeople + "\"", shown);
        Assert.Contains(slot + "/Content/Food/TxtAmount \"" + GameData.G_iFoods + "\"", shown);
        Assert.Contains(slot + "/Content/Building/TxtAmount \"" + GameData.G_iCurrentBuilding + "\"", shown);
        Assert.Contains(slot + "/TxtTime \"", shown);
        int savedFood = GameData.G_iFoods;

        // a used slot asks; No keeps the old save
        GameData.UpdateFood(-7);
        Click(slot + "/Content/BtnSelect");
        Assert.Contains("\"该存档位已有存档，是否覆盖？\"", Show());
        Click("UIRoot/PopUpWindowsUI/BtnNo");
        Assert.Equal(savedFood, Save.LoadAllSaveInfos()[0].foodCount);
        Assert.Contains(slot + "/Content/Food/TxtAmount \"" + savedFood + "\"", Show());

        // a slot selected before the page was closed asks for two clicks again
        Click(slot + "#2/Content/BtnSelect");
        Click("UIRoot/SaveGameData/iu/BtnClose");
        Click("UIRoot/SetUI/iu/BtnSaveGame");
        Click(slot + "#2/Content/BtnSelect");
        Assert.False(Save.LoadAllSaveInfos()[1].enable);
    }

    [Fact]
    public void LoadFromTheLoginScreen()
    {
        StartGame();
        GameData.G_iDay = 7;
        // Slot 1 holds day 7, and the guide flag is saved as false alongside it.
        CreateGameManager.SaveGame(1);
        UIGameConfig config = UISingletonBase<UIGameConfig>.Instance;
        config.GameGuideConfig.gameGuideSuggestConfig.IsFirstSuggest = false;
        config.SaveGameGuideConfig(1);

        Click("UIRoot/GameMainUI/iu/BtnSet");
        Click("UIRoot/SetUI/iu/BtnReturn");
        Do("wait 10");
        // The flag is set back to true, so a false after loading can only come from the save.
        config.GameGuideConfig.gameGuideSuggestConfig.IsFirstSuggest = true;
        Click("UIRoot/LoginUI/BtnLoadGame");
        // Slot index 1 is the second row, hence "#2".
        Assert.Contains(LoadSlots + "Temp(Clone)#2/Content/Day/TxtAmount \"7\"", Show());

        // an empty slot loads nothing
        Click(LoadSlots + "Temp(Clone)/Content/BtnSelect");
        Click(LoadSlots + "Temp(Clone)/Content/BtnSelect");
        Do("wait 10");
        // Two clicks on the empty first slot leave the game on the login screen.
        Assert.Equal(GameState.Login, UISingletonBase<GameUIManager>.Instance.gameState);

        // the second click on a used slot loads it
        Click(LoadSlots + "Temp(Clone)#2/Content/BtnSelect");
        Click(LoadSlots + "Temp(Clone)#2/Content/BtnSelect");
        Do("wait 10");
        Assert.Contains("UIRoot/GameMainUI/iu/Top/TxtDay \"第7天\"", Show());
        Assert.DoesNotContain("UIRoot/LoginUI/", Show());
        // Loading the used slot shows day 7, removes the login screen and restores the saved guide
        // flag.
        Assert.False(config.GameGuideConfig.gameGuideSuggestConfig.IsFirstSuggest);
    }

    [Fact]
    public void TheEnding()
    {
        // an earlier game's totals, then this game's kills
        GameData.KillZombiesCount = GameData.ComplatedMissionCount = GameData.ZombiesGroupAtkCount = GameData.ZombiesRandomAtkCount = 7;
        StartGame();
        GameData.KillZombiesCount += 12;
        List<Player> players = GameManager.GetPlayerManager().m_listPlayer;
        // Huge stats make this survivor the one shown as strongest.
        players[1].m_iLeader = players[1].m_iBuilder = players[1].m_iAttack = players[1].m_iScientist = players[1].m_iScavenger = 1000;
        GameManager.GetGameManager().CallGameOver(GameOverType.Win_AirportAway);
        // The story text appears once a second has passed.
        Do("wait 1");
        Assert.Contains("UIRoot/GameOverView/iu/TxtStory \"修好的飞机载着幸存者冲上云霄，离开了这座死城。\"", Show());

        Click("UIRoot/GameOverView/iu/BtnNext");
        string shown = Show();
        Assert.Contains("UIRoot/GameSettleView/iu/TxtTag \"飞离末日\"", shown);
        Assert.Contains("击杀僵尸  <color=#F4E1C3>12</color>", shown);
        Assert.Contains("完成任务  <color=#F4E1C3>0</color>", shown);
        Assert.Contains("抵御尸潮  <color=#F4E1C3>0</color>", shown);
        Assert.Contains("抵御突袭  <color=#F4E1C3>0</color>", shown);
        // The class and building counts on the settle page are checked against the live player and
        // square lists.
        Assert.Contains("警察:" + players.Count(p => p.m_Class == Player.PlayerClass.PlayerClass_Police), shown);
        Assert.Contains("UIRoot/GameSettleView/iu/Strongest/TxtName \"" + players[1].m_strName + "\"", shown);
        Assert.Contains("农场:" + GameManager.GetMapSquareManager().m_listHaveSquare.Count(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm), shown);

        Click("UIRoot/GameSettleView/iu/BtnReturn");
        Do("wait 10");
        // Returning from the settle page lands on the login screen with quick game enabled.
        Assert.Contains("UIRoot/LoginUI/BtnQuickGame [button]", Show());
    }
}
