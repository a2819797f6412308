/*
 * Plays single days through GameDriver and checks the day loop's bookkeeping: the day counter, the
 * food and zombie totals against what the shown forms report, and the order of UI events, which
 * ends in StartNext. One test looks for the quiet-day plot, and another checks that a second Run
 * does nothing while a form is still waiting. The last two tests call GameManager's food, defence
 * and danger calculations directly after editing players and squares, and compare the results with
 * formulas.
 */
using System.Linq;
using UIContent;
using Xunit;

public class DayLoopTests
{
    [Fact]
    public void ADayEatsSpawnsPlaysItsRunsAndEndsInStartNext()
    {
        // Creating the driver first resets the engine and hooks its listeners, so NewGame's events
        // are recorded and every form is answered.
        GameDriver game = new GameDriver();
        GameDriver.NewGame(0, 1, 2001);
        // Baseline taken before the day: the food store, the net daily change (output less
        // people), and the zombies summed over all buildings.
        int food = GameData.G_iFoods;
        int daily = GameData.g_iAddFoods - GameData.G_iCurrentPeople;
        int zombies = GameDriver.TotalZombies();

        game.PlayDay();

        Assert.Equal(1, GameData.G_iDay);
        Assert.NotEmpty(game.Forms);
        // A choice event shows one form twice: asking, then its result.
        Assert.Equal(food + daily + game.Forms.Distinct().Sum(f => f.TryGetAttriValue(AttriType.Food)), GameData.G_iFoods);
        // Forms may report zombies killed, so they are added back to the new total; the sum must
        // still exceed the start, which shows that zombies spawned even where missions cleared
        // some.
        Assert.True(GameDriver.TotalZombies() + game.Forms.Sum(f => f.TryGetAttriValue(AttriType.ZombiesKilled)) > zombies);
        Assert.Contains(UIEventID.UIEventID_MainInfo, game.Sent);
        Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
    }

    // Half of the days bring a random event; a day without one shows the "nothing happened" plot alone.
    [Fact]
    public void ADayWithNothingQueuedPlaysNothingHappened()
    {
        // Each seed resets the random, so the 40 games differ in whether an event is drawn; the
        // first quiet game is checked and the test returns.
        for (int seed = 0; seed < 40; seed++)
        {
            GameDriver game = new GameDriver(seed);
            GameDriver.NewGame(0, 0, 1);
            game.PlayDay();
            if (game.Forms.Count == 1 && game.Forms[0].m_Title == "平静的一天")
            {
                Assert.Equal("今天什么也没有发生。", game.Forms[0].ShowText);
                // MainInfo may come first; the first other event must be the quiet plot's PlotEnd.
                Assert.Equal(UIEventID.UIEventID_PlotEnd, game.Sent.First(id => id != UIEventID.UIEventID_MainInfo));
                Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
                return;
            }
            // A day that isn't quiet must not show the quiet plot among its other forms.
            Assert.DoesNotContain(game.Forms, f => f.m_Title == "平静的一天");
        }
        Assert.Fail("no quiet day in 40 games");
    }

    [Fact]
    public void ASecondRunWhileRunsAreQueuedDoesNothing()
    {
        GameDriver game = new GameDriver();
        GameDriver.NewGame(0, 1, 1);
        // A scout goes out for a day, and the store is short, so starvation is queued after it.
        MapSquare target = GameManager.GetMapSquareManager().TotalBuilds.First(s => s.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy);
        // The template and an idle survivor are set on the scout before MissionBegin.
        BaseMission scout = GameManager.GetMissionManager().CreateMission(target, BaseMission.MissionType.MissionType_Scout);
        scout.SetMissionTemplate(ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_Scout));
        scout.EditExecutorList(GameManager.GetPlayerManager().GetIdlePlayer()[0]);
        scout.MissionBegin();
        // Lowers the store by m_iFoods plus 10, so the store is short when the day ends.
        GameData.UpdateFood(-GameData.m_iFoods - 10);

        // With answers held back, the first form waits, and Single checks that only one form
        // reached the screen.
        game.AutoAnswer = false;
        game.PlayDay();
        Assert.Single(game.Waiting);
        int sent = game.Sent.Count;

        // Ending the day again while that form waits must neither advance the day nor send any UI
        // event.
        GameManager.GetGameManager().Run();
        game.Pump();
        Assert.Equal(1, GameData.G_iDay);
        Assert.Equal(sent, game.Sent.Count);

        game.AutoAnswer = true;
        // The held form is answered by hand with AutoAnswer back on, so the queued runs play out
        // on the next Pump: the starvation form, the scouted square, then StartNext.
        game.Waiting[0].m_YesOrNoBackCall(true);
        game.Pump();
        Assert.Contains(game.Forms, f => f.m_Title == "饥荒");
        Assert.Equal(MapSquare.MapSquareState.MapSquareState_Spy, target.m_state);
        Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
    }

    [Fact]
    public void FoodChangesByOutputLessMouths()
    {
        new GameDriver();
        GameDriver.NewGame(0, 2, 1);
        // With the output set to 3, the expected net change is 5 less StartingHouse; G_iAddFoods
        // must hold that same net figure.
        GameData.UpdateDailyFoodOutPut(3);
        int food = GameData.G_iFoods;

        GameManager.GetGameManager().ConsumeFood();

        Assert.Equal(food + 5 - GameData.StartingHouse, GameData.G_iFoods);
        Assert.Equal(5 - GameData.StartingHouse, GameData.G_iAddFoods);
    }

    // Idle survivors defend with 5 + attack level, scaled by 0.75 and truncated each; a police
    // station adds 15. Danger rises by 900/7 per share of zombies over the defence, capped at 90.
    [Fact]
    public void DefenceAndDangerFollowIdleSurvivorsAndAroundZombies()
    {
        new GameDriver();
        GameDriver.NewGame(0, 1, 1);
        GameManager gm = GameManager.GetGameManager();
        // Attack 20 and an empty six-slot equipment array fix each survivor's share, so the
        // expected defence is five per StartingHouse plus 15.
        foreach (Player p in GameManager.GetPlayerManager().m_listPlayer)
        {
            p.m_iAttack = 20;
            p.m_EquipList = new Equip[6];
        }
        int defence = GameData.StartingHouse * 5 + 15;
        Assert.Equal(defence, gm.CalculateDefense());

        MapSquareManager map = GameManager.GetMapSquareManager();
        // Only the first adjoining square keeps zombies, so its count alone sets the ratio; at
        // exactly the defence the danger is 0.
        foreach (MapSquare s in map.m_listAdjoinSquare)
            s.m_iNumZombies = 0;
        map.m_listAdjoinSquare[0].m_iNumZombies = defence;
        Assert.Equal(0, gm.CalculateDanger());
        map.m_listAdjoinSquare[0].m_iNumZombies = defence * 13 / 10;
        // Worked example for a defence of 35: 35*13/10 is 45, 45/35 - 1 is about 0.286, and that
        // times 900/7 is about 36.7, truncated to 36; the expected value repeats the same integer
        // division.
        Assert.Equal((int)(900f / 7 * ((float)(defence * 13 / 10) / defence - 1)), gm.CalculateDanger());
        map.m_listAdjoinSquare[0].m_iNumZombies = defence * 2;
        // At double the defence the formula gives about 128.6, so the cap of 90 applies; here
        // G_iDanger is read rather than CalculateDanger.
        Assert.Equal(90, GameData.G_iDanger);
    }
}
