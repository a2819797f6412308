/*
 * Plays single plots and whole days through GameDriver to check random, choice and unrest events,
 * starvation, zombie raids and four win routes. The helpers build on one another. Start opens a
 * size-0, difficulty-0 game with 1000 extra food, and Strong raises every survivor's attack.
 * RunPlot runs one plot and pumps the driver, PlayDay returns only the forms a day added, and
 * PlayUntil repeats days until a titled form appears. Hold and Begin put a square of the wanted
 * type under hold and start its mission. Tests set static GameData and ScienceManager fields and
 * singleton managers directly after Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIContent;
using Xunit;

public class PlotAndRaidTests
{
    // A new game with food for every test's days and choices.
    static GameDriver Start(int seed)
    {
        GameDriver game = new GameDriver(seed);
        GameDriver.NewGame(0, 0, 1);
        GameData.UpdateFood(1000);
        return game;
    }

    // Idle survivors this strong hold every raid, so a long test is not ended by a lost one.
    static void Strong(int attack = 3000)
    {
        foreach (Player p in GameManager.GetPlayerManager().m_listPlayer)
            p.m_iAttack = attack;
    }

    /// <summary>
    /// Branch 0 is the text a plot shows first. Choice plots show branch 1 after Yes and branch 2
    /// after No, as the choice test checks.
    /// </summary>
    static ShowTextItem Text(Plot.PlotID id, int branch)
    {
        return ConfigManager.Instance.GetBranchShowText((int)id, branch);
    }

    // Plays a plot as GameManager's queue does; its form is left unanswered.
    static FormData RunPlot(GameDriver game, Plot plot)
    {
        // With AutoAnswer off, Pump leaves forms open so a test can call their callbacks itself.
        // Tests that need answers set AutoAnswer back to true.
        game.AutoAnswer = false;
        // Run reports whether the plot left a form to wait on. When it did not, RunPlot returns
        // null, which the lone-ranger check uses to see that nothing was shown.
        bool waits = plot.Run(GameData.G_iDay);
        game.Pump();
        return waits ? plot.m_ResultData : null;
    }

    static List<FormData> PlayDay(GameDriver game)
    {
        // Remembers the form count so that only the forms added by this day are returned.
        int n = game.Forms.Count;
        game.PlayDay();
        return game.Forms.Skip(n).ToList();
    }

    static int Around()
    {
        // Sums the zombies in every square bordering held ground; ranger kills and raid sizes are
        // checked against this sum.
        return GameManager.GetMapSquareManager().m_listAdjoinSquare.Sum(s => s.m_iNumZombies);
    }

    // A held square of the type: one on the map, else a 1x1 square built into it.
    static MapSquare Hold(MapSquare.MapSquareType type)
    {
        MapSquareManager map = GameManager.GetMapSquareManager();
        // A graveyard is only taken as found when it is taller than one cell. Otherwise the first
        // unheld 1x1 ruins square is used.
        MapSquare square = map.TotalBuilds.FirstOrDefault(s => s.m_SquareType == type && (type != MapSquare.MapSquareType.MapSquareType_GraveYard || s.m_TemplateData.high > 1))
            ?? map.TotalBuilds.First(s => s.m_state != MapSquare.MapSquareState.MapSquareState_Have && s.m_TemplateData.wide == 1 && s.m_TemplateData.high == 1
                && s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Ruins);
        // Occupied first and then rebuilt, so the returned square is both held and of the
        // requested type.
        map.OnOccupySquares(square);
        map.ReBuildSquare(square, type);
        return square;
    }

    // Starts the square's mission of type T with the first idle survivors, as the team page does.
    static T Begin<T>(MapSquare square, int team) where T : BaseMission
    {
        // Single fails the test if the menu offers no mission of type T, or more than one.
        T mission = square.GetBuildMenuItems().OfType<T>().Single();
        Assert.True(mission.CanExecute());
        // Take gives fewer executors when fewer survivors are idle. Assessment runs between
        // choosing executors and MissionBegin.
        foreach (Player p in GameManager.GetPlayerManager().GetIdlePlayer().Take(team))
            mission.EditExecutorList(p);
        mission.GetMissionAssessment();
        mission.MissionBegin();
        return mission;
    }

    static List<FormData> PlayUntil(GameDriver game, string title)
    {
        List<FormData> forms = new List<FormData>();
        // Plays at most 12 days and stops after the first day whose forms carry the title. Forms
        // from every day played are returned, so callers can also search the earlier ones.
        for (int i = 0; i < 12 && !forms.Any(f => f.m_Title == title); i++)
            forms.AddRange(PlayDay(game));
        Assert.Contains(forms, f => f.m_Title == title);
        return forms;
    }

    [Fact]
    public void RandomEventsComeFromThePoolAsTheirChecksAndCooldownsAllow()
    {
        GameDriver game = Start(3);
        Strong();
        // 80 is above every unrest threshold (the highest is 50), so no unrest event joins the
        // pool's forms.
        GameData.G_iHappiness = 80;
        // These instances serve only for their ids, titles and cooldowns; none of them is run.
        Plot[] pool = { new PlotBurningSun(0), new PlotCropFailure(0), new PlotGoodHarvest(0), new PlotDogComing(0), new PlotJoinUs(0), new PlotLoneRanger(0), new PlotFirstMeet(0) };
        Dictionary<Plot.PlotID, int> last = new Dictionary<Plot.PlotID, int>();
        ZombiesManager zombies = GameManager.GetZombiesManager();
        bool sunBlockedRaid = false;

        // Ends once every pool event has been seen and a burning sun has blocked a raid, or after
        // 100 days.
        for (int day = 1; day <= 100 && (last.Count < pool.Length || !sunBlockedRaid); day++)
        {
            // Sampled before the day plays. sun is therefore a burning sun still in force from an
            // earlier day, and atkDay is the attack day as it stood before today.
            bool sun = ScienceManager.BrightSunshine;
            int atkDay = zombies.ZomibesAtkDay;
            List<FormData> today = PlayDay(game);

            foreach (Plot p in pool.Where(p => today.Any(f => f.m_Title == Text(p.m_ID, 0).title)))
            {
                int lastDay;
                // A repeat needs more than m_CD days. With m_CD 3, an event seen on day 10 may
                // come back on day 14 at the earliest.
                Assert.False(last.TryGetValue(p.m_ID, out lastDay) && day - lastDay <= p.m_CD, p.m_ID + " within its cooldown");
                last[p.m_ID] = day;
            }
            int raids = today.Count(f => f.m_ShowType == ShowType.ZombiesAttack);
            // The group alone on its day (no burning sun either), none the day after a burning sun, one on day 3.
            if (day == atkDay)
                Assert.True(raids == 1 && !today.Any(f => f.m_Title == Text(Plot.PlotID.BurningSun, 0).title));
            else if (sun || day < 3)
                Assert.Equal(0, raids);
            else
                Assert.InRange(raids, day == 3 ? 1 : 0, 1);
            // Only counts days when a raid could otherwise have come: day 3 onward and not the
            // group's attack day.
            sunBlockedRaid |= sun && day >= 3 && day != atkDay;
            // Each day's last UI event must be StartNext.
            Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
        }

        Assert.Equal(pool.Select(p => p.m_ID).OrderBy(id => id), last.Keys.OrderBy(id => id));
        Assert.True(sunBlockedRaid);
        Assert.Null(game.Over);
    }

    [Fact]
    public void EachRandomEventChangesWhatItsTextTells()
    {
        GameDriver game = Start(1);
        // Food income is set to 15 before the events run; the first-meet gift is then checked to
        // lie between 7 and 15.
        GameData.g_iAddFoods = 15;
        int food = GameData.G_iFoods, happiness = GameData.G_iHappiness;

        FormData form = RunPlot(game, new PlotCropFailure(0));
        Assert.Equal(Text(Plot.PlotID.CropFailure, 0).content, form.ShowText);
        // Crop failure takes 7 food and 5 happiness, and its form reports both as negative
        // attribute values.
        Assert.Equal((food - 7, happiness - 5), (GameData.G_iFoods, GameData.G_iHappiness));
        Assert.Equal((-7, -5), (form.TryGetAttriValue(AttriType.Food), form.TryGetAttriValue(AttriType.Happiness)));
        // With pesticides, crop failure shows branch 1, and food stays at food - 7 from the first
        // failure.
        ScienceManager.TECH_FOOD_PESTICIDES = true;
        form = RunPlot(game, new PlotCropFailure(0));
        Assert.Equal(Text(Plot.PlotID.CropFailure, 1).content, form.ShowText);
        Assert.Equal(food - 7, GameData.G_iFoods);

        form = RunPlot(game, new PlotGoodHarvest(0));
        Assert.Equal(Text(Plot.PlotID.GoodHarvest, 0).title, form.m_Title);
        // After the harvest, food and happiness equal the values read at the start.
        Assert.Equal((food, happiness), (GameData.G_iFoods, GameData.G_iHappiness));

        form = RunPlot(game, new PlotFirstMeet(0));
        Assert.InRange(form.TryGetAttriValue(AttriType.Food), 7, 15);
        Assert.Equal(food + form.TryGetAttriValue(AttriType.Food), GameData.G_iFoods);

        int people = GameData.G_iCurrentPeople;
        food = GameData.G_iFoods;
        form = RunPlot(game, new PlotJoinUs(0));
        int gift = form.TryGetAttriValue(AttriType.Food);
        // A gift above 10 food shows branch 0, and anything else shows branch 1; for example, a
        // gift of 10 gives branch 1.
        Assert.Equal(Text(Plot.PlotID.JoinUS, gift > 10 ? 0 : 1).content, form.ShowText);
        Assert.Equal((people + 1, food + gift), (GameData.G_iCurrentPeople, GameData.G_iFoods));
        Assert.Contains(form.m_RecruitPlayers.Single(), GameManager.GetPlayerManager().m_listPlayer);

        form = RunPlot(game, new PlotDogComing(0));
        Equip dog = form.m_GotEquips.Single();
        Assert.Contains(dog, GameManager.GetEquipManager().ListEquip);
        Assert.Contains(ConfigManager.Instance.GetDogs(), d => d.id == dog.m_TemplateData.id);

        int around = Around(), kills = GameData.KillZombiesCount;
        form = RunPlot(game, new PlotLoneRanger(0));
        int killed = form.TryGetAttriValue(AttriType.ZombiesKilled);
        Assert.InRange(killed, 5, 14);
        // The kills leave the bordering squares and are added to the kill counter. For example, 40
        // around and 9 killed leaves 31.
        Assert.Equal((around - killed, kills + killed), (Around(), GameData.KillZombiesCount));
        // With no zombies left around, a ranger plot from the plot manager shows no form and sends
        // no UI event.
        foreach (MapSquare s in GameManager.GetMapSquareManager().m_listAdjoinSquare)
            s.m_iNumZombies = 0;
        int sent = game.Sent.Count;
        Assert.Null(RunPlot(game, PlotManager.Instance.CreatePlot<PlotLoneRanger>(true)));
        Assert.Equal(sent, game.Sent.Count);

        // Burning sun sets the BrightSunshine flag that the pool test samples before each day.
        form = RunPlot(game, new PlotBurningSun(0));
        Assert.True(ScienceManager.BrightSunshine);
        Assert.Equal(Text(Plot.PlotID.BurningSun, 0).content, form.ShowText);
    }

    [Fact]
    public void ChoiceEventsAskThenYesAndNoGiveTheirBranchAndCost()
    {
        GameDriver game = Start(1);
        GameManager gm = GameManager.GetGameManager();
        foreach (bool yes in new[] { true, false })
        {
            // Flags the choices can set are cleared on each pass, so the Yes and No passes start
            // alike.
            gm.bHaveLansquenet = false;
            ScienceManager.NapalmBomb = false;
            AirportPlotMger.Instance.InitData(null);
            int food = GameData.G_iFoods, happiness = GameData.G_iHappiness, cost = 0;
            // The event page's test answers give-me-five Yes and have-fun No; here the other answers.
            ChoosePlot asked = yes ? (ChoosePlot)new PlotHaveHappy(0) : new PlotGiveMeFive(0);
            foreach (ChoosePlot plot in new ChoosePlot[] { asked, new PlotNapalmBomb(0), new PlotAirplanePart(0) })
            {
                FormData form = RunPlot(game, plot);
                Assert.True(form.NeedChoose);
                Assert.Equal(Text(plot.m_ID, 0).content, form.ShowText);
                // PlotEnd count before answering; each answer must send exactly one more.
                int sent = game.Sent.Count(id => id == UIEventID.UIEventID_PlotEnd);

                form.m_YesOrNoBackCall(yes);
                // Pumped after the answer so the branch text, costs and PlotEnd are in place
                // before the checks.
                game.Pump();
                Assert.False(form.NeedChoose);
                Assert.Equal(Text(plot.m_ID, yes ? 1 : 2).content, form.ShowText);
                Assert.Equal(sent + 1, game.Sent.Count(id => id == UIEventID.UIEventID_PlotEnd));
                // Only a Yes costs food, by the plot's m_iCost.
                cost += yes ? plot.m_iCost : 0;
            }
            // Across the three plots, happiness ends 10 higher on the Yes pass and unchanged on
            // the No pass.
            Assert.Equal((food - cost, happiness + (yes ? 10 : 0)), (GameData.G_iFoods, GameData.G_iHappiness));
            // The lansquenet flag ends false on both passes, while the napalm and airplane-part
            // flags follow the answer.
            Assert.Equal(new[] { false, yes, yes }, new[] { gm.bHaveLansquenet, ScienceManager.NapalmBomb, AirportPlotMger.Instance.TryGetActionState(AirportPlotMger.AirportAction.GotPart) });
        }
    }

    [Fact]
    public void LowHappinessBringsOneUnrestEventADay()
    {
        GameDriver game = Start(2);
        // 10 is below even the lowest threshold of 20, yet one day brings exactly one unrest
        // event.
        GameData.G_iHappiness = 10;
        Plot.PlotID[] unrest = { Plot.PlotID.Dissatisfied, Plot.PlotID.FoodSteal, Plot.PlotID.GroupStrike, Plot.PlotID.Murder, Plot.PlotID.Suicide };

        List<FormData> today = PlayDay(game);

        Assert.Single(today, f => unrest.Any(id => Text(id, 0).title == f.m_Title));
        Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
    }

    [Fact]
    public void UnrestEventsFireBelowTheirThresholdsAndDoWhatTheySay()
    {
        GameDriver game = Start(2);
        Plot[] plots = { new HPlotDissatisfied(0), new HPlotFoodSteal(0), new HPlotGroupStrike(0), new HPlotMurder(0), new HPlotSuicide(0) };
        // Each event is off at its threshold and on one point below it; for example,
        // dissatisfaction at 40 stays off and fires at 39.
        int[] below = { 40, 50, 20, 20, 20 };
        for (int i = 0; i < plots.Length; i++)
        {
            GameData.G_iHappiness = below[i];
            Assert.False(plots[i].CheckPlotNecessary());
            GameData.G_iHappiness = below[i] - 1;
            Assert.True(plots[i].CheckPlotNecessary());
        }

        // Food steal takes 4 to 10 food, so a store of 40 ends between 30 and 36.
        GameData.G_iFoods = 40;
        FormData form = RunPlot(game, plots[1]);
        Assert.InRange(form.TryGetAttriValue(AttriType.Food), -10, -4);
        Assert.Equal(40 + form.TryGetAttriValue(AttriType.Food), GameData.G_iFoods);

        // Murder and suicide each kill exactly one survivor and report one death on the form.
        foreach (Plot killer in plots.Skip(3))
        {
            int people = GameData.G_iCurrentPeople;
            form = RunPlot(game, killer);
            Assert.Equal(Player.PlayerState.PlayerState_Death, form.m_DeathPlayers.Single().m_State);
            Assert.Equal((people - 1, 1), (GameData.G_iCurrentPeople, form.TryGetAttriValue(AttriType.Death)));
        }

        // A strike refuses every mission until the next day starts.
        MapSquare farm = GameManager.GetMapSquareManager().m_listHaveSquare.First(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm);
        form = RunPlot(game, plots[2]);
        Assert.Equal(Text(Plot.PlotID.GroupStrike, 0).content, form.ShowText);
        BaseMission post = farm.GetBuildMenuItems()[0];
        Assert.False(post.CanExecute());
        Assert.Equal(GameText.GetTextByType(GameText.Tag_GroupStrike), post.m_executeDeniedReason);
        // The strike is answered and happiness raised to 60, above every threshold, so the next
        // day plays without a new strike. After it, the farm's first mission can run again.
        game.AutoAnswer = true;
        form.m_YesOrNoBackCall(true);
        GameData.G_iHappiness = 60;
        game.PlayDay();
        Assert.True(farm.GetBuildMenuItems()[0].CanExecute());
    }

    [Fact]
    public void StarvationKillsByTheShortfall()
    {
        GameDriver game = Start(4);
        // A shortfall of 7 food kills 2 survivors, shows branch 1, brings m_iFoods back to 0 and
        // costs 5 happiness.
        GameData.G_iFoods = -7;
        int people = GameData.G_iCurrentPeople, happiness = GameData.G_iHappiness;
        FormData form = RunPlot(game, PlotManager.Instance.CreatePlot<PlotStarve>(false));
        Assert.Equal(Text(Plot.PlotID.Starve, 1).content, form.ShowText);
        Assert.Equal(2, form.m_DeathPlayers.Count);
        Assert.Equal((people - 2, 0, happiness - 5), (GameData.G_iCurrentPeople, GameData.m_iFoods, GameData.G_iHappiness));
    }

    [Fact]
    public void ALostRaidTakesHeldSquaresInARowBackToTheZombiesAndHurtsTheIdle()
    {
        GameDriver game = Start(6);
        // Zero attack on every survivor lets the raid win.
        foreach (Player p in GameManager.GetPlayerManager().m_listPlayer)
            p.m_iAttack = 0;
        MapSquareManager map = GameManager.GetMapSquareManager();
        // The start block (4,4) (4,5) (5,4) (5,5): without (5,5) and with (4,3), the held squares
        // form a row from (4,5) over (4,4) to (5,4) and (4,3).
        map.OnLoseSquares(map.GetMapSquare(5, 5));
        map.OnOccupySquares(map.GetMapSquare(4, 3));
        // 60 zombies in each bordering square put the raid's zombies above the defence.
        foreach (MapSquare s in map.m_listAdjoinSquare)
            s.m_iNumZombies = 60;
        int happiness = GameData.G_iHappiness, idle = GameManager.GetPlayerManager().GetIdlePlayer().Count;

        // The raid strikes (4,5), and the lost squares are listed in order: (4,5), (4,4), (5,4).
        // Only (4,3) stays held, and each lost square goes back to Spy with 2 zombies.
        FormData raid = ZombiesAttackEvent.ZombiesAttack(4, 5, true);

        Assert.Equal(1, raid.ZombieAttackSuccess);
        Assert.True(raid.TryGetAttriValue(AttriType.Zombies) > raid.TryGetAttriValue(AttriType.Defense));
        Assert.Equal(new[] { map.GetMapSquare(4, 5), map.GetMapSquare(4, 4), map.GetMapSquare(5, 4) }, raid.m_Lossquare);
        Assert.All(raid.m_Lossquare, s => Assert.Equal((MapSquare.MapSquareState.MapSquareState_Spy, 2), (s.m_state, s.m_iNumZombies)));
        Assert.Equal(map.GetMapSquare(4, 3), map.m_listHaveSquare.Single());
        // The building attribute is -3 for three lost squares. Three idle survivors are killed or
        // injured, so the idle count drops by 3.
        Assert.Equal(-3, raid.TryGetAttriValue(AttriType.Building));
        Assert.Equal(3, raid.m_DeathPlayers.Count + raid.m_InjuredPlayers.Count);
        Assert.Equal(idle - 3, GameManager.GetPlayerManager().GetIdlePlayer().Count);
        Assert.Equal(happiness - 5, GameData.G_iHappiness);
        // The third '#'-separated part of the text is the loss line, ending with the number of
        // squares lost.
        Assert.Equal("防线失守, 失去地块 3", raid.ShowText.Split('#')[2]);
    }

    [Fact]
    public void TheZombieGroupGathersThenAttacksOnItsDay()
    {
        GameDriver game = Start(7);
        Strong();
        // Napalm is on so the raid loses its third to it.
        ScienceManager.NapalmBomb = true;
        ZombiesManager zombies = GameManager.GetZombiesManager();
        // The attack is set three days ahead: two days of gathering, and the third day plays the
        // raid.
        zombies.ZomibesAtkDay = GameData.G_iDay + 3;
        int atkDay = zombies.ZomibesAtkDay, groups = GameData.ZombiesGroupAtkCount;

        PlayDay(game);
        MapSquare group = GameManager.GetMapSquareManager().m_listAdjoinSquare.Single(s => s.IsZombiesGroup);
        // After the first day the group sits in one bordering square, holding
        // numGenerateZombiesGroup zombies, which also equals the manager's count.
        Assert.Equal((GameData.numGenerateZombiesGroup, GameData.numGenerateZombiesGroup), (group.m_iNumberZombiesGroup, zombies.ZombiesGroupCount));
        BaseMission scout = group.GetBuildMenuItems()[0];
        Assert.False(scout.CanExecute());
        Assert.Equal(GameText.GetTextByType(GameText.Error_Square_ZombiesGroup), scout.m_executeDeniedReason);
        PlayDay(game);
        // After the second day there is no attack yet, and the group is still in place.
        Assert.True(zombies.ZombieAtkToday == false && group.IsZombiesGroup);

        // Squares cleared today neither spawn nor move zombies, so those around stay as they are.
        foreach (MapSquare s in GameManager.GetMapSquareManager().TotalBuilds)
            s.m_iClearZombiesDay = atkDay;
        // Everything that joins the raid: zombies around plus the group.
        int total = Around() + zombies.ZombiesGroupCount;
        game.AutoAnswer = false;
        // Played with AutoAnswer off, so the raid form waits in game.Waiting.
        game.PlayDay();
        FormData raid = game.Waiting.Single(f => f.m_ShowType == ShowType.ZombiesAttack);
        Assert.Equal(atkDay, GameData.G_iDay);
        Assert.Equal(0, raid.ZombieAttackSuccess);
        // The group and every zombie around come together; napalm takes a third of them, and the
        // rest are killed.
        Assert.Equal(total - total / 3, raid.TryGetAttriValue(AttriType.Zombies));
        // For example, a total of 100 shows 67 on the form, and 33 are still counted around.
        Assert.Equal(total / 3, Around());

        game.AutoAnswer = true;
        // Answering every waiting form ends the day. The group then disappears, the group-attack
        // count rises by one, and the next attack comes mobSpawnFrequency days after this one.
        foreach (FormData f in game.Waiting)
            f.m_YesOrNoBackCall(true);
        game.Pump();
        Assert.False(group.IsZombiesGroup);
        Assert.Equal((groups + 1, atkDay + GameData.mobSpawnFrequency), (GameData.ZombiesGroupAtkCount, zombies.ZomibesAtkDay));
        Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
    }

    [Fact]
    public void HoldingEachShareOfTheCityPlaysItOnceAndAllOfItWins()
    {
        GameDriver game = Start(8);
        Strong();
        MapSquareManager map = GameManager.GetMapSquareManager();
        List<MapSquare> rest = map.TotalBuilds.Where(s => s.m_state != MapSquare.MapSquareState.MapSquareState_Have).ToList();
        // Occupies unheld squares in list order until held divided by total reaches the share.
        Action<float> holdUpTo = share =>
        {
            while ((float)map.m_listHaveSquare.Count / map.TotalBuilds.Count < share)
                map.OnOccupySquares(rest.First(s => s.m_state != MapSquare.MapSquareState.MapSquareState_Have));
        };
        MapSquare townHall = map.TotalBuilds.Single(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_TownHall);
        map.OnOccupySquares(townHall);
        // The constitution mission is not offered at the town hall before the 75% share has been
        // played.
        Assert.Empty(townHall.GetBuildMenuItems().OfType<MissionConstitution>());

        holdUpTo(0.75f);
        int tips = game.Sent.Count(id => id == UIEventID.UIEventID_GameOverTips);
        List<FormData> today = PlayDay(game);
        // Crossing 75% in one day brings three share forms at once, branches 0, 1 and 2, together
        // with the constitution event and one game-over tip.
        string[] bands = today.Where(f => f.m_Title.StartsWith("收复")).Select(f => f.ShowText).ToArray();
        Assert.Equal(new[] { 0, 1, 2 }.Select(b => Text(Plot.PlotID.Occupation, b).content), bands);
        Assert.Equal(Text(Plot.PlotID.Constitution, 0).content, today.Single(f => f.m_Title == Text(Plot.PlotID.Constitution, 0).title).ShowText);
        Assert.Equal(tips + 1, game.Sent.Count(id => id == UIEventID.UIEventID_GameOverTips));
        Assert.Single(townHall.GetBuildMenuItems().OfType<MissionConstitution>());

        holdUpTo(0.8f);
        // 80% crosses no new share, so no share form appears.
        Assert.DoesNotContain(PlayDay(game), f => f.m_Title.StartsWith("收复"));

        holdUpTo(1f);
        today = PlayDay(game);
        // Holding every square shows branch 3 last, sets happiness to 100 and wins.
        Assert.Equal(Text(Plot.PlotID.Occupation, 3).content, today.Last().ShowText);
        Assert.Equal(100, GameData.G_iHappiness);
        Assert.Equal(GameOverType.Win_OccupationAll, game.Over);
    }

    [Fact]
    public void TheConstitutionAtTheTownHallWins()
    {
        GameDriver game = Start(9);
        Strong();
        MapSquare townHall = Hold(MapSquare.MapSquareType.MapSquareType_TownHall);
        // The Half occupation call is sent directly; Begin then finds the constitution mission on
        // the town hall.
        OccupationMger.Instance.OnSquareOccupationCall(OccupationMger.OccupationType.Half);

        Begin<MissionConstitution>(townHall, 3);
        PlayUntil(game, "宪法完成");

        Assert.Equal(GameOverType.Win_BuildConstitution, game.Over);
    }

    [Fact]
    public void TheAirportIsCapturedFittedOutRebuiltAndFlownAway()
    {
        GameDriver game = Start(10);
        Strong();
        AirportPlotMger airport = AirportPlotMger.Instance;
        // The airplane-part event stays off until the airport is held.
        Assert.False(new PlotAirplanePart(0).CheckPlotNecessary());

        MapSquare field = GameManager.GetMapSquareManager().TotalBuilds.Single(s => s.m_SquareType == MapSquare.MapSquareType.MapSquareType_AirPort);
        GameManager.GetMapSquareManager().OnOccupySquares(field);
        // Occupying the airport turns it into a broken airport and sets HaveAirPort.
        Assert.Equal(MapSquare.MapSquareType.MapSquareType_BrokenAirport, field.m_SquareType);
        Assert.True(airport.TryGetActionState(AirportPlotMger.AirportAction.HaveAirPort));
        Assert.True(new PlotAirplanePart(0).CheckPlotNecessary());

        // The part is bought in its choice event, fuel comes from scavenging a shop, electricity
        // from the lab (tested with them), as they call it.
        airport.UpdateActionState(AirportPlotMger.AirportAction.GotPart, true);
        airport.UpdateActionState(AirportPlotMger.AirportAction.GotFuel, true);
        // Part and fuel alone do not bring the rebuild mission; EleTect is also needed.
        Assert.Empty(field.GetBuildMenuItems().OfType<MissionRebuildAirport>());
        airport.UpdateActionState(AirportPlotMger.AirportAction.EleTect, true);
        List<FormData> today = PlayDay(game);
        // The next day then shows the ready-to-rebuild text and sends a game-over tip.
        Assert.Contains(today, f => f.ShowText == Text(Plot.PlotID.ReadyForRebuildAirport, 0).content);
        Assert.Contains(UIEventID.UIEventID_GameOverTips, game.Sent);

        Begin<MissionRebuildAirport>(field, 5);
        PlayUntil(game, "机场重建完成");
        Assert.Equal(GameOverType.Win_AirportAway, game.Over);
    }

    [Fact]
    public void TheMotherNestIsTracedResearchedScoutedAndDestroyed()
    {
        GameDriver game = Start(11);
        Strong();
        MotherNestPlotMger nest = MotherNestPlotMger.Instance;
        GameData.G_iDay = 26;
        MapSquare lab = Hold(MapSquare.MapSquareType.MapSquareType_Research);
        // Day 26 is set and the lab is held, yet no tracing event comes until zombie vitals are
        // researched.
        Assert.DoesNotContain(PlayDay(game), f => f.m_Title == "病毒源头");

        ScienceManager.TECH_ZOMBIE_VITALS = true;
        Assert.Contains(PlayDay(game), f => f.m_Title == "病毒源头");
        Assert.True(nest.CanExeAction(MotherNestAction.NotebookResearch));

        Begin<MissionNoteBookResearch>(lab, 2);
        List<FormData> forms = PlayUntil(game, "笔记研究完成");
        // The hospital request may come on the finishing day or the next one, so both days' forms
        // are searched.
        forms.AddRange(PlayDay(game));
        Assert.Contains(forms, f => f.m_Title == "需要医院");

        MapSquare hospital = Hold(MapSquare.MapSquareType.MapSquareType_Hospital);
        Assert.Contains(PlayDay(game), f => f.m_Title == "需要血清");
        // Without the antivenom tech, the held hospital offers no virus research.
        Assert.Empty(hospital.GetBuildMenuItems().OfType<MissionVirusResearch>());
        ScienceManager.TECH_ZOMBIE_ANTIVENOM = true;
        Assert.Contains(PlayDay(game), f => f.m_Title == "病毒研究");

        Begin<MissionVirusResearch>(hospital, 2);
        PlayUntil(game, "病毒研究完成");
        MapSquare graveyard = Hold(MapSquare.MapSquareType.MapSquareType_GraveYard);
        // The destroy mission is missing before the scouting and is offered after it.
        Assert.Empty(graveyard.GetBuildMenuItems().OfType<MissionDestroyMotherNest>());

        Begin<MissionScoutMotherNest>(graveyard, 1);
        PlayUntil(game, "发现母巢");
        Begin<MissionDestroyMotherNest>(graveyard, 5);
        PlayUntil(game, "母巢被消灭");

        Assert.Equal(GameOverType.Win_DestroyMotherNest, game.Over);
    }
}
