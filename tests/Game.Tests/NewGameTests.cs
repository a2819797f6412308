/*
 * Checks a new game's starting state through static managers once a GameDriver has been
 * constructed. The first test picks a lead survivor and an item through CreateGameManager's UI
 * calls, starts a game, and reads back the map, survivors, equipment and GameData stores. The
 * second test loops over every city size and difficulty index and checks the generated map against
 * GameData's configured totals. Both tests read global static state, so each constructs a
 * GameDriver before any NewGame call.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class NewGameTests
{
    [Fact]
    public void NewGameStartsTheChosenCityWithTheLeaderAndTheItem()
    {
        // Constructed and discarded; everything below goes through static members.
        new GameDriver();
        // Each pass recreates the lead survivor and equips one template id, checking that the
        // selection holds that id. The last id chosen here is 1, but the game below is started
        // with 3004.
        foreach (int item in new[] { 2001, 5002, 3004, 2006, 1 })
        {
            CreateGameManager.UICreateLeadPlayer();
            CreateGameManager.UISetLeadPlayerEquip(item);
            Assert.Equal(item, CreateGameManager.selectedEquip.m_TemplateData.id);
        }

        // The arguments are the city size index, the difficulty index and the starting item id.
        // The asserts bear this out: size 1 gives a 12-cell side, and difficulty 1 gives NORMAL.
        GameDriver.NewGame(1, 1, 3004);

        MapSquareManager map = GameManager.GetMapSquareManager();
        Assert.Equal(12, map.m_MaxMapSize);
        Assert.Equal("临江", GameData.G_City_Name);
        Assert.Equal(GameData.GameDifficulty.GameDifficulty_NORMAL, GameData.G_Difficulty);
        // The four held start squares sit at (5,5), (5,6), (6,5) and (6,6), around the centre of
        // the 12x12 grid, and their types are compared in that order.
        Assert.Equal(new[] { MapSquare.MapSquareType.MapSquareType_Farm, MapSquare.MapSquareType.MapSquareType_Apartment,
                MapSquare.MapSquareType.MapSquareType_House, MapSquare.MapSquareType.MapSquareType_Police },
            new[] { map.mapSquares[5, 5], map.mapSquares[5, 6], map.mapSquares[6, 5], map.mapSquares[6, 6] }.Select(s => s.m_SquareType));
        Assert.Equal(4, map.m_listHaveSquare.Count);
        List<MapSquare.MapSquareType> types = map.TotalBuilds.Select(s => s.m_SquareType).ToList();
        Assert.Single(types, MapSquare.MapSquareType.MapSquareType_TownHall);
        Assert.Single(types, MapSquare.MapSquareType.MapSquareType_AirPort);
        // At least one graveyard must have a size multiplier of 2 on its y axis.
        Assert.Contains(map.TotalBuilds, s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_GraveYard && s.m_iSizeMultiplier.y == 2);
        // Survivors placed over every building add up to the configured start count.
        Assert.Equal(GameData.startSurvivorCount, map.TotalBuilds.Sum(s => s.m_iNumSurvivor));

        PlayerManager players = GameManager.GetPlayerManager();
        Assert.Equal(GameData.StartingHouse, players.GetNumberLive());
        // The lead chosen before NewGame is in the new game's player list. Its first equip is item
        // 3004, which is registered with the equip manager and owned by the lead's id.
        Player lead = CreateGameManager.m_LeadPlayer;
        Assert.Contains(lead, players.m_listPlayer);
        Equip equip = lead.GetFirstEquip();
        Assert.Equal(3004, equip.m_TemplateData.id);
        Assert.Contains(equip, GameManager.GetEquipManager().ListEquip);
        Assert.Equal(lead.id, equip.m_UserId);
        Assert.Equal(GameData.StartingMorale, GameData.G_iHappiness);
        Assert.Equal(GameData.StartingFood, GameData.G_iFoods);
    }

    // Every city size and difficulty: the map fills every cell, its zombies and food come near the
    // difficulty's totals, the held squares add their housing and farm output, and a harder game
    // starts with less food in store.
    [Fact]
    public void MapGenerationFollowsSizeAndDifficulty()
    {
        new GameDriver();
        for (int size = 0; size < 3; size++)
        {
            // Starts at int.MaxValue, so difficulty 0 only needs positive food. Each later
            // difficulty must then start with strictly less; for example, 120 food on easy caps
            // normal at 119.
            int easierFood = int.MaxValue;
            for (int difficulty = 0; difficulty < 3; difficulty++)
            {
                GameDriver.NewGame(size, difficulty, 1);
                Assert.InRange(GameData.G_iFoods, 1, easierFood - 1);
                easierFood = GameData.G_iFoods;
                MapSquareManager map = GameManager.GetMapSquareManager();
                int side = GameData.G_CfgCitySize[size];
                Assert.Equal(side, map.m_MaxMapSize);
                // mapSquares is a two-dimensional array; Cast flattens it so every cell is checked
                // for null.
                Assert.DoesNotContain(map.mapSquares.Cast<MapSquare>(), s => s == null);

                List<MapSquare> builds = map.TotalBuilds;
                // Totals must lie within 10% of the configured amount, plus one zombie or two food
                // per building. For example, 200 zombies over 40 buildings allows 180 to 260.
                Assert.InRange(builds.Sum(s => s.m_iNumZombies), GameData.startMaxZombies * 0.9, GameData.startMaxZombies * 1.1 + builds.Count);
                Assert.InRange(builds.Sum(s => s.m_iNumFoods), GameData.startMapFoods * 0.9, GameData.startMapFoods * 1.1 + 2 * builds.Count);
                // A square whose drop table gives no food holds none, whatever the difficulty.
                Assert.All(builds.Where(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_GraveYard), s => Assert.Equal(0, s.m_iNumFoods));
                // The extra 6 people over StartingHouse and the food income of 2 are the same at
                // every size and difficulty.
                Assert.Equal(GameData.StartingHouse + 2 + 4, GameData.G_iMaxPeople);
                Assert.Equal(2, GameData.g_iAddFoods);
                // Each square bordering held ground starts in the Spy state.
                Assert.All(map.m_listAdjoinSquare, s => Assert.Equal(MapSquare.MapSquareState.MapSquareState_Spy, s.m_state));
            }
        }
    }
}
