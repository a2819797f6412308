/*
 * Checks that saving to a slot and loading it back restores the whole game, and that the day loop
 * writes an automatic save to slot three. Describe flattens the squares, players, items, missions,
 * science progress and several static values into one string. The first test takes that string
 * from a changed game, resets to a different new game, loads, and compares. Two Assert.Same checks
 * then cover what the string cannot show: that loaded objects point at each other again rather
 * than at equal copies.
 */
using System.Linq;
using Xunit;

public class SaveLoadTests
{
    /// <summary>
    /// The pieces are joined with ":", ".", "/", "," and "|", so any changed field changes the
    /// string. Missions are written only as type, square id and executor ids, so the string cannot
    /// tell whether a square and the mission list share one mission object.
    /// </summary>
    static string Describe()
    {
        MapSquareManager map = GameManager.GetMapSquareManager();
        // Cast lets LINQ walk mapSquares as MapSquare items. A square with no mission adds an
        // empty last field.
        string squares = string.Join(",", map.mapSquares.Cast<MapSquare>().Select(s =>
            s.m_iSquareID + ":" + s.m_SquareType + ":" + s.m_state + ":" + s.m_iNumZombies + ":" + s.m_iNumFoods + ":" + s.m_iNumSurvivor
            + ":" + s.m_iSizeMultiplier.x + "x" + s.m_iSizeMultiplier.y + ":" + (s.m_currentMission == null ? "" : s.m_currentMission.m_Type.ToString())));
        // An empty item slot is written as "-", so a slot that moves or empties after loading
        // still changes the string.
        string players = string.Join(",", GameManager.GetPlayerManager().m_listPlayer.Select(p =>
            p.id + p.m_strName + p.m_State + p.m_iAttack + (p.m_currentMission == null ? "" : p.m_currentMission.m_Type.ToString())
            + string.Join("/", p.m_EquipList.Select(e => e == null ? "-" : e.id + "." + e.m_TemplateData.id))));
        string equips = string.Join(",", GameManager.GetEquipManager().ListEquip.Select(e => e.id + "." + e.m_TemplateData.id + "." + e.m_UserId));
        string missions = string.Join(",", GameManager.GetMissionManager().m_listMission.Select(m =>
            m.m_Type + ":" + m.m_Square.m_iSquareID + ":" + string.Join("/", m.m_Executors.Select(p => p.id))));
        ScienceManager science = GameManager.GetScienceManager();
        return string.Join("|", GameData.G_iDay, GameData.G_iFoods, GameData.G_iHappiness, GameData.G_iMaxPeople, GameData.m_iMinHappinessValue, GameData.G_Difficulty, GameData.G_City_Name,
            GameData.G_City_Size, squares, players, equips, missions, science.GetProgress(ScienceTech.Radio), ScienceManager.TECH_SIGNALS);
    }

    [Fact]
    public void SaveThenLoadGivesTheGameBack()
    {
        GameDriver game = new GameDriver();
        // A seeded new game plus one played day gives state that differs from the reset game
        // below.
        GameDriver.NewGame(1, 2, 5002);
        game.PlayDay();
        MapSquare farm = GameManager.GetMapSquareManager().m_listHaveSquare.First(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm);
        BaseMission post = farm.GetBuildMenuItems()[0];
        post.EditExecutorList(GameManager.GetPlayerManager().GetIdlePlayer()[0]);
        post.MissionBegin();
        MapSquareManager map = GameManager.GetMapSquareManager();
        // Turning a house into a church is what raises m_iMinHappinessValue to 5, so the round
        // trip also covers that derived value.
        map.ReBuildSquare(map.m_listHaveSquare.First(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_House), MapSquare.MapSquareType.MspSquareType_Church);
        Assert.Equal(5, GameData.m_iMinHappinessValue);
        GameManager.GetScienceManager().SetProgress(ScienceTech.Radio, 40);
        // TECH_SIGNALS is static, so it is only restored if the save stores it.
        ScienceManager.TECH_SIGNALS = true;
        string saved = Describe();

        CreateGameManager.SaveGame(1);
        // The reset and both asserts prove that the state really changed, so the final equality
        // cannot pass just because nothing happened.
        GameDriver.NewGame(0, 0, 1);
        Assert.Equal(0, GameData.m_iMinHappinessValue);
        Assert.NotEqual(saved, Describe());
        CreateGameManager.LoadGame(1);
        // Both LoadGame and StartGame run before the game is described again.
        CreateGameManager.StartGame();

        Assert.Equal(saved, Describe());
        Player holder = GameManager.GetPlayerManager().m_listPlayer.First(p => p.GetFirstEquip() != null);
        // The item a survivor wears must be the same object as the one in the item manager's list.
        Assert.Same(GameManager.GetEquipManager().ListEquip.Single(e => e.m_UserId == holder.id), holder.GetFirstEquip());
        Assert.Same(GameManager.GetMissionManager().m_listMission[0], GameManager.GetMapSquareManager().GetMapSquare(farm.m_iSquareID).m_currentMission);
    }

    [Fact]
    public void EveryFifthDayIsSavedToSlotThree()
    {
        GameDriver game = new GameDriver();
        GameDriver.NewGame(0, 0, 1);
        // Starting at day 4, the first PlayDay reaches day 5 without a save. The second PlayDay
        // writes dayCount 5 to slot three and leaves the day at 6.
        GameData.G_iDay = 4;
        game.PlayDay();
        Assert.Null(Save.LoadGame(3));

        game.PlayDay();

        Assert.Equal(5, Save.LoadAllSaveInfos()[3].dayCount);
        Assert.Equal(6, GameData.G_iDay);
    }
}
