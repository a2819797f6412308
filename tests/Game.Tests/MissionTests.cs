/*
 * Runs missions through the game's managers, as the Task and AssignPerson screens would, from a
 * square's offer to the result form. Each test calls Start for a fresh game on a GameDriver, which
 * plays whole days and records the forms it shows and the UI events it sends. Begin staffs and
 * starts a mission in the team page's call order: pick, assess, begin, affirm. PlayUntilEnd then
 * ends days until the mission's result form appears. AssertText and AssertReleased check the
 * form's text and that the square, the manager and the team were let go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameUI;
using UIContent;
using Xunit;
using MT = BaseMission.MissionType;
using MS = BaseMission.MissionState;
using PS = Player.PlayerState;
using SqType = MapSquare.MapSquareType;
using ME = BaseMission.MissionElement;
using AA = AirportPlotMger.AirportAction;

/// <summary>Missions from a square's offer to FinishMission, as the Task and AssignPerson screens call them.</summary>
public class MissionTests
{
    /// <summary>
    /// These getters fetch from GameManager on every use, so they always reach the managers of the
    /// game Start last created.
    /// </summary>
    static MapSquareManager Map { get { return GameManager.GetMapSquareManager(); } }
    static PlayerManager Players { get { return GameManager.GetPlayerManager(); } }
    static MissionManager Missions { get { return GameManager.GetMissionManager(); } }

    /// <summary>A new game whose idle survivors hold off every raid and never go hungry.</summary>
    static GameDriver Start(int seed = 1)
    {
        // Tests that hang on chance pass their own seed to the driver.
        GameDriver game = new GameDriver(seed);
        GameDriver.NewGame(0, 1, 1);
        GameData.G_iHappiness = 60;
        GameData.UpdateFood(1000);
        foreach (Player p in Players.m_listPlayer)
            p.m_iAttack = 300;
        return game;
    }

    /// <summary>A new survivor without items, every skill at the given points.</summary>
    static Player Fresh(int points)
    {
        Player p = Players.CreatePlayer(-1);
        p.m_iLeader = p.m_iBuilder = p.m_iAttack = p.m_iScientist = p.m_iScavenger = points;
        // Registering the survivor puts it in m_listPlayer and the idle lists that the tests pick
        // from.
        Players.AddPlayer(p);
        return p;
    }

    static MapSquare Held(SqType type)
    {
        // First throws when no held square has the type; the tests need House, Farm, Police and
        // Apartment held at start.
        return Map.m_listHaveSquare.First(s => s.m_SquareType == type);
    }

    static MapSquare Far()
    {
        // Returns an unscouted square with no mission that is not a town hall, airport or
        // graveyard; the tests rely on it not adjoining the camp, since Fortify there is refused
        // as too far.
        return Map.TotalBuilds.First(s => s.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy && s.m_currentMission == null
            && s.m_SquareType != SqType.MapSquareType_TownHall && s.m_SquareType != SqType.MapSquareType_AirPort && s.m_SquareType != SqType.MapSquareType_GraveYard);
    }

    static BaseMission Offer(MapSquare square, MT type)
    {
        return square.GetBuildMenuItems().First(m => m.m_Type == type);
    }

    static string Refusal(BaseMission mission)
    {
        // Reading m_executeDeniedReason alone is not enough: when a mission may run, it holds the
        // template's executeDoc instead of null.
        return mission.CanExecute() ? null : mission.m_executeDeniedReason;
    }

    /// <summary>The team page: each pick, the assessment after it, confirm.</summary>
    static BaseMission Begin(BaseMission mission, params Player[] team)
    {
        Assert.Null(Refusal(mission));
        foreach (Player p in team)
        {
            Assert.Equal(ErrorCode.ErrorCode_Add_Success, mission.EditExecutorList(p));
            // The assessment is requested after each pick, as the team page does.
            mission.GetMissionAssessment();
        }
        mission.MissionBegin();
        // MissionBegin and then ExecutorsEditAffirm commit the team; afterwards the state must be
        // Begin.
        mission.ExecutorsEditAffirm();
        Assert.Equal(MS.MissionState_Begin, mission.m_State);
        return mission;
    }

    /// <summary>Ends days until the mission's result form has been shown and answered.</summary>
    static FormData PlayUntilEnd(GameDriver game, BaseMission mission, int days = 8)
    {
        for (int d = 0; d < days; d++)
        {
            game.PlayDay();
            // The result counts only once its form has been shown. By then the mission is Finish
            // and the last event sent is StartNext, so answering it moved the day on.
            if (game.Forms.Contains(mission.m_ResultData))
            {
                Assert.Equal(MS.MissionState_Finish, mission.m_State);
                Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
                return mission.m_ResultData;
            }
        }
        // Eight days cover every mission these tests start, except the five-day Radio research,
        // which has its own loop.
        throw new Exception("no result for " + mission.m_Type);
    }

    static void AssertText(int content, int branch, FormData form)
    {
        // The expected title and text are the config item for the content id and branch.
        ShowTextItem text = ConfigManager.Instance.GetBranchShowText(content, branch);
        Assert.Equal(text.title, form.m_Title);
        Assert.Equal(text.content, form.ShowText);
    }

    static void AssertReleased(BaseMission mission, params Player[] team)
    {
        // Released means the square has no mission, the manager no longer lists it, and each
        // member is idle with no mission.
        Assert.Null(mission.m_Square.m_currentMission);
        Assert.DoesNotContain(mission, Missions.m_listMission);
        Assert.All(team, p => Assert.Null(p.m_currentMission));
        Assert.All(team, p => Assert.Equal(PS.PlayerState_Idle, p.m_State));
    }

    [Fact]
    public void SquaresOfferTheirMissions()
    {
        Start();
        MapSquare near = Map.m_listAdjoinSquare[0], far = Far();
        // Two survivors let the adjoining square offer Recruit; the far one still lacks it because
        // it is unscouted.
        near.m_iNumSurvivor = far.m_iNumSurvivor = 2;
        Assert.Equal(new[] { MT.MissionType_Scout, MT.MissionType_Recruit, MT.MissionType_Scavenge, MT.MissionType_AwayClear, MT.MissionType_Fortify },
            near.GetBuildMenuItems().Select(m => m.m_Type));
        Assert.DoesNotContain(far.GetBuildMenuItems(), m => m.m_Type == MT.MissionType_Recruit);

        // The police station's menu is template 10009 followed by 30001 to 30005, in that order.
        Assert.Equal(new[] { 10009, 30001, 30002, 30003, 30004, 30005 }, Held(SqType.MapSquareType_Police).GetBuildMenuItems().Select(m => m.m_MissionTemplate.id));
        Assert.Equal(new[] { 10007 }, Held(SqType.MapSquareType_Farm).GetBuildMenuItems().Select(m => m.m_MissionTemplate.id));
        MapSquare house = Held(SqType.MapSquareType_House);
        // A house's build ids are 20000 plus the target square type, so subtracting 20000 gives
        // Church, then Bar.
        Assert.Equal(new[] { SqType.MspSquareType_Church, SqType.MapSquareType_Bar }, house.GetBuildMenuItems().Select(m => (SqType)(m.m_MissionTemplate.id - 20000)));

        // A laboratory offers every tech not yet done, and the notebook once the nest's source is known.
        Map.ReBuildSquare(house, SqType.MapSquareType_Research);
        // With Vitals done, the lab offers the eight ids 40002 to 40009.
        GameManager.GetScienceManager().SetProgress(ScienceTech.Vitals, 100);
        Assert.Equal(Enumerable.Range(40002, 8), house.GetBuildMenuItems().Select(m => m.m_MissionTemplate.id));
        // Once the nest's Source state is set, the notebook research is appended last.
        MotherNestPlotMger.Instance.UpdateActionState(MotherNestAction.Source, true);
        Assert.IsType<MissionNoteBookResearch>(house.GetBuildMenuItems().Last());
    }

    [Fact]
    public void CanExecuteRefusesWithItsReason()
    {
        Start();
        MapSquare near = Map.m_listAdjoinSquare[0], far = Far();
        // Five zombies on the adjoining square block its Fortify; the far square has none.
        near.m_iNumZombies = 5;
        near.m_iNumSurvivor = far.m_iNumSurvivor = 2;
        far.m_iNumZombies = 0;
        BaseMission clear = Offer(near, MT.MissionType_AwayClear);
        Assert.Null(Refusal(clear));
        Assert.Equal(clear.m_MissionTemplate.executeDoc, clear.m_executeDeniedReason);
        Assert.Equal("必须先清理这里的僵尸。", Refusal(Offer(near, MT.MissionType_Fortify)));
        Assert.Equal("这个区域已经侦查过了。", Refusal(Offer(near, MT.MissionType_Scout)));
        Assert.Equal("太远了, 只能收复与营地相邻的区域", Refusal(Offer(far, MT.MissionType_Fortify)));
        // The far square's menu has no Recruit, so one is built here with template 10003 to read
        // its refusal.
        BaseMission recruit = Missions.CreateMission(far, MT.MissionType_Recruit);
        recruit.SetMissionTemplate(ConfigManager.Instance.BuildMenuConfig.GetItemById(10003));
        Assert.Equal("需要先侦查这个区域", Refusal(recruit));
        // New survivors are added until the camp holds its maximum.
        while (GameData.G_iCurrentPeople < GameData.G_iMaxPeople)
            Fresh(10);
        Assert.Equal("营地已经住满了", Refusal(Offer(near, MT.MissionType_Recruit)));

        // A church needs a builder of level 2 among the idle.
        foreach (Player p in Players.m_listPlayer)
            p.m_iBuilder = 15;
        BaseMission church = Held(SqType.MapSquareType_House).GetBuildMenuItems()[0];
        Assert.Equal("建造能力不足。", Refusal(church));
        Players.m_listPlayer[0].m_iBuilder = 20;
        Assert.Null(Refusal(church));

        near.IsZombiesGroup = true;
        Assert.Equal("僵尸群聚集在这里, 不能执行任务", Refusal(clear));
        near.IsZombiesGroup = false;
        // A strike refuses every start until GetRuns; the Begin further down needs no refusal, so
        // after GetRuns the strike no longer blocks.
        Missions.CallGroupStrike();
        Assert.Equal("人们在罢工, 今天不能开始任务", Refusal(clear));
        Missions.GetRuns();

        // A tech being researched is refused elsewhere; with nobody idle every mission is refused.
        MapSquare lab = Held(SqType.MapSquareType_Farm);
        Map.ReBuildSquare(lab, SqType.MapSquareType_Research);
        // Researching the first tech makes the same lab item refused for as long as it runs.
        BaseMission vitals = Begin(lab.GetBuildMenuItems()[0], Players.GetIdlePlayer()[0]);
        Assert.Equal("这项科技正在研究或已完成。", Refusal(lab.GetBuildMenuItems()[0]));
        // Once everyone idle is assigned to the research, every mission is refused for lack of
        // idle survivors.
        foreach (Player p in Players.GetIdlePlayer())
            p.AssignMission(vitals);
        Assert.Equal("没有空闲的幸存者", Refusal(clear));
        Assert.Equal("没有空闲的幸存者", Refusal(lab.GetBuildMenuItems()[1]));
    }

    [Fact]
    public void TheTeamIsPickedAssessedStartedChangedAndUndone()
    {
        GameDriver game = Start();
        List<string> tips = new List<string>();
        // Each pop-up tip text is collected so its order can be checked.
        UISingletonBase<UIEventCenter>.Instance.AddEventListen(UIEventID.UIEventID_PopMessage, e => tips.Add(((PopMessageEvent)e).StrContent));
        Player weak = Fresh(0), strong = Fresh(100);

        BaseMission scout = Offer(Far(), MT.MissionType_Scout);
        Assert.Equal(ErrorCode.ErrorCode_Add_Success, scout.EditExecutorList(weak));
        // A scout takes one survivor, so the second pick is refused.
        Assert.Equal(ErrorCode.ErrorCode_MissonMaxExecutor, scout.EditExecutorList(strong));
        game.Pump();
        // Picking a member who is already picked removes them.
        Assert.Equal(ErrorCode.ErrorCode_Remove_Success, scout.EditExecutorList(weak));
        scout.EditExecutorList(strong);
        // Cancelling the edit empties the team; a begin with nobody leaves the mission Idle and
        // pops a second tip.
        scout.ExecutorEditCancel();
        Assert.Empty(scout.m_Executors);
        scout.MissionBegin();
        Assert.Equal(MS.MissionState_Idle, scout.m_State);
        game.Pump();
        Assert.Equal(new[] { "侦查最多只能安排1人", "至少需要1人执行任务" }, tips);

        // Zombies, danger and kills. Danger: 15 for clearing, 3 per step of squashed zombies (30
        // give 19), less 5 plus the attack level of each member; kills: 2 plus 2/3 of that level.
        MapSquare near = Map.m_listAdjoinSquare[0];
        near.m_iNumZombies = 30;
        BaseMission clear = Offer(near, MT.MissionType_AwayClear);
        // The assessment values are, in order, zombies, danger and expected kills.
        Func<int[]> assess = () => clear.GetMissionAssessment().Select(e => e.Value).ToArray();
        Assert.Equal(new[] { 30, 100, 0 }, assess());
        clear.EditExecutorList(weak);
        // The weak member, attack level 0, cuts danger to 67 and adds 2 kills; the strong one adds
        // 8 more kills and cuts danger to 52.
        Assert.Equal(new[] { 30, 67, 2 }, assess());
        clear.EditExecutorList(strong);
        Assert.Equal(new[] { 30, 52, 10 }, assess());
        clear.MissionBegin();
        clear.ExecutorsEditAffirm();
        Assert.Same(clear, near.m_currentMission);
        Assert.Contains(clear, Missions.m_listMission);
        Assert.Equal(PS.PlayerState_Execute, weak.m_State);

        // Cancelling a started mission frees the square, the manager list and both members at
        // once.
        clear.MissionCancel();
        AssertReleased(clear, weak, strong);

        // A post's team changes while it runs; confirming an empty team cancels it.
        BaseMission guard = Begin(Offer(Held(SqType.MapSquareType_Police), MT.MissionType_PostGuard), weak);
        // After one day the post is Run, and its team can still be changed.
        game.PlayDay();
        Assert.Equal(MS.MissionState_Run, guard.m_State);
        guard.EditExecutorList(strong);
        guard.ExecutorsEditAffirm();
        Assert.Equal(new[] { weak, strong }, guard.m_Executors);
        // Unpicking both members and affirming an empty team cancels the post and releases
        // everyone.
        guard.EditExecutorList(weak);
        guard.EditExecutorList(strong);
        guard.ExecutorsEditAffirm();
        AssertReleased(guard, weak, strong);
    }

    [Fact]
    public void AScoutRevealsTheSquare()
    {
        GameDriver game = Start();
        MapSquare far = Far();
        far.m_iNumSurvivor = 3;
        Player scout = Players.GetIdlePlayer()[0];
        BaseMission mission = Begin(Offer(far, MT.MissionType_Scout), scout);

        FormData form = PlayUntilEnd(game, mission);

        // A scout marks the square as Spy, and its result shows image 5.
        Assert.Equal(MapSquare.MapSquareState.MapSquareState_Spy, far.m_state);
        AssertText(10002, 0, form);
        Assert.Equal(5, form.m_ShowImgID);
        AssertReleased(mission, scout);
        // Once scouted, with the three survivors set above, the square offers Recruit.
        Assert.Contains(MT.MissionType_Recruit, far.GetBuildMenuItems().Select(m => m.m_Type));
    }

    [Fact]
    public void ARecruitBringsSurvivors()
    {
        GameDriver game = Start(3);
        MapSquare near = Map.m_listAdjoinSquare[0];
        // Leaders of 300 points put the recruit chance at its 95% cap.
        Player[] team = { Fresh(300), Fresh(300) };
        // At the 95% cap the survivors refuse once in twenty.
        for (int i = 0; ; i++)
        {
            // A refusal comes once in twenty runs, so four tries bound the loop.
            Assert.True(i < 4);
            near.m_iNumSurvivor = 3;
            int people = GameData.G_iCurrentPeople, leader = team[0].m_iLeader;
            BaseMission mission = Begin(Offer(near, MT.MissionType_Recruit), team);
            Assert.Equal(95, mission.TryGetMissionElementVar(ME.RecruitChance));

            FormData form = PlayUntilEnd(game, mission);

            Assert.Equal(2, form.m_ShowImgID);
            // Each member's leader skill rises by 5 whether or not the recruit succeeds.
            Assert.All(team, p => Assert.Equal(leader + 5, p.m_iLeader));
            AssertReleased(mission, team);
            if (form.m_RecruitPlayers.Count == 0)
            {
                // A refusal brings branch 10 and no recruits; the loop tries again.
                AssertText(10003, 10, form);
                continue;
            }
            Assert.Equal(2, form.m_RecruitPlayers.Count);
            Assert.Equal(2, form.TryGetAttriValue(AttriType.Population));
            Assert.All(form.m_RecruitPlayers, p => Assert.Contains(p, Players.m_listPlayer));
            // Two recruits out of three survivors leave one on the square.
            Assert.Equal(1, near.m_iNumSurvivor);
            Assert.True(GameData.G_iCurrentPeople >= people + 2);
            Assert.Equal("招募成功", form.m_Title);
            break;
        }
    }

    // A shop yields fuel at 40% instead of an item once the airport is held and before fuel is found.
    [Fact]
    public void AScavengeBringsFoodItemsAndFuelAtShops()
    {
        GameDriver game = Start(5);
        // Holding the airport turns on the fuel chance at shops.
        AirportPlotMger.Instance.UpdateActionState(AA.HaveAirPort, true);
        MapSquare shop = Map.TotalBuilds.Where(s => s.m_SquareType == SqType.MapSquareType_Shop).OrderBy(s => Map.OnSquaresDistance(s)).First();
        Player[] team = { Fresh(100), Fresh(100) };
        // The loop runs until fuel is found, at most fifteen runs.
        for (int i = 0; !AirportPlotMger.Instance.TryGetActionState(AA.GotFuel); i++)
        {
            Assert.True(i < 15);
            // The shop and the members' skills are reset each run, so the expected output stays
            // the same.
            shop.m_iNumFoods = 30;
            shop.m_iNumEquip = 3;
            shop.m_iNumZombies = 0;
            foreach (Player p in team)
            {
                p.m_iScavenger = 100;
                p.m_iAttack = 300;
            }
            BaseMission mission = Begin(Offer(shop, MT.MissionType_Scavenge), team);
            int food = mission.TryGetMissionElementVar(ME.NumOutputFood);
            // Two members yielding 8 each give 16 food.
            Assert.Equal((3 + 5) * 2, food);

            FormData form = PlayUntilEnd(game, mission);

            Assert.Equal(food, form.TryGetAttriValue(AttriType.Food));
            // The food taken leaves the shop's stock: 30 minus 16 leaves 14.
            Assert.Equal(30 - food, shop.m_iNumFoods);
            // The items gained match the drop in the shop's equipment count.
            Assert.Equal(3 - shop.m_iNumEquip, form.m_GotEquips.Count);
            Assert.All(form.m_GotEquips, e => Assert.Contains(e, GameManager.GetEquipManager().ListEquip));
            if (AirportPlotMger.Instance.TryGetActionState(AA.GotFuel))
                AssertText(10005, 20, form);
            else
                Assert.Equal(form.m_GotEquips.Count, form.TryGetAttriValue(AttriType.Equip));
            Assert.Equal(3, form.m_ShowImgID);
            AssertReleased(mission, team);
        }
    }

    [Fact]
    public void AClearKillsTheZombies()
    {
        GameDriver game = Start();
        // Beyond the adjoining squares, where events and raids kill no zombies.
        MapSquare square = Map.TotalBuilds.First(s => Map.OnSquaresDistance(s) == 2);
        square.m_iNumZombies = 10;
        Player[] team = Players.GetIdlePlayer().Take(2).ToArray();
        BaseMission mission = Begin(Offer(square, MT.MissionType_AwayClear), team);
        // Two days to clear, so the mission ends on day 2 and records that day as
        // m_iClearZombiesDay.
        Assert.Equal(2, mission.m_iNeedDays);

        FormData form = PlayUntilEnd(game, mission);

        Assert.Equal(2, GameData.G_iDay);
        Assert.Equal(0, square.m_iNumZombies);
        Assert.Equal(2, square.m_iClearZombiesDay);
        // Both the kills and the Attack attribute equal the ten zombies.
        Assert.Equal(10, form.TryGetAttriValue(AttriType.ZombiesKilled));
        Assert.Equal(10, form.TryGetAttriValue(AttriType.Attack));
        AssertText(10004, 2, form);
        Assert.Equal(0, form.m_ShowImgID);
        AssertReleased(mission, team);
    }

    [Fact]
    public void AFortifyHoldsTheSquare()
    {
        GameDriver game = Start();
        // Town hall and airport are skipped because reclaiming them leads into story branches.
        MapSquare near = Map.m_listAdjoinSquare.First(s => s.m_SquareType != SqType.MapSquareType_TownHall && s.m_SquareType != SqType.MapSquareType_AirPort);
        near.m_iNumZombies = 0;
        near.m_iNumFoods = 11;
        near.m_iNumSurvivor = 3;
        // The camp's capacity and the map's survivor total are recorded for comparison after the
        // reclaim.
        int maxPeople = GameData.G_iMaxPeople, survivors = Map.TotalBuilds.Sum(s => s.m_iNumSurvivor);
        Player[] team = { Fresh(80) };
        BaseMission mission = Begin(Offer(near, MT.MissionType_Fortify), team);
        Assert.Equal(2, mission.m_iNeedDays);

        FormData form = PlayUntilEnd(game, mission);

        Assert.Contains(near, Map.m_listHaveSquare);
        Assert.Equal(MapSquare.MapSquareState.MapSquareState_Have, near.m_state);
        // Reclaiming raises the camp's capacity by the template's live value.
        Assert.Equal(maxPeople + near.m_TemplateData.live, GameData.G_iMaxPeople);
        Assert.Equal(0, near.m_iNumSurvivor);
        Assert.Equal(survivors, Map.TotalBuilds.Sum(s => s.m_iNumSurvivor));
        // Eleven food becomes 6 on the square, and the result reports +5.
        Assert.Equal(6, near.m_iNumFoods);
        Assert.Equal(5, form.TryGetAttriValue(AttriType.Food));
        Assert.Equal(1, form.TryGetAttriValue(AttriType.Building));
        Assert.Equal(new[] { near }, form.m_Square);
        AssertText(10006, (int)near.m_SquareType, form);
        // The member's builder skill rises from 80 to 85.
        Assert.Equal(85, team[0].m_iBuilder);
        AssertReleased(mission, team);
    }

    // At danger 90 on day 12 both of a pair are hit on nine days in ten, each once; a hit kills,
    // or wounds: off to a free bed, a hospital first, back after three days. No danger, no harm.
    [Fact]
    public void DangerDecidesInjuriesAndDeaths()
    {
        // Day 11 plus one day of scavenging puts the risky result on day 12.
        GameDriver game = Start(11);
        MapSquare safe = Map.m_listAdjoinSquare[0], deadly = Far(), hospital = Held(SqType.MapSquareType_House);
        Map.ReBuildSquare(hospital, SqType.MapSquareType_Hospital);
        Player strong = Fresh(100);
        GameData.G_iDay = 11;
        List<Player> wounded = new List<Player>();
        bool died = false;
        // The loop repeats until it has both a death and a survivor wounded into a free bed, at
        // most twenty rounds.
        for (int i = 0; !(wounded.Count > 0 && died); i++)
        {
            Assert.True(i < 20);
            safe.m_iNumZombies = 0;
            safe.m_iNumFoods = deadly.m_iNumFoods = 10;
            deadly.m_iNumZombies = 60;
            BaseMission calm = Begin(Offer(safe, MT.MissionType_Scavenge), strong);
            BaseMission risky = Begin(Offer(deadly, MT.MissionType_Scavenge), Fresh(0), Fresh(0));
            // No zombies give no danger; sixty zombies against two members of level 0 give 90.
            Assert.Equal(0, calm.TryGetMissionElementVar(ME.DangerChance));
            Assert.Equal(90, risky.TryGetMissionElementVar(ME.DangerChance));
            int happiness = GameData.G_iHappiness;
            // A bed is free only while the hospital has no mission.
            bool bed = hospital.m_currentMission == null;

            FormData form = PlayUntilEnd(game, risky);

            Assert.Empty(calm.m_ResultData.m_InjuredPlayers.Concat(calm.m_ResultData.m_DeathPlayers));
            List<Player> hit = form.m_InjuredPlayers.Concat(form.m_DeathPlayers).Distinct().ToList();
            Assert.Contains(hit.Count, new[] { 0, 2 });
            // The distinct count matching the sum means nobody is both hurt and killed; the count
            // must be 0 or 2.
            Assert.Equal(hit.Count, form.m_InjuredPlayers.Count + form.m_DeathPlayers.Count);
            Assert.Equal(form.m_DeathPlayers.Count, form.TryGetAttriValue(AttriType.Death));
            Assert.Equal(form.m_InjuredPlayers.Count, form.TryGetAttriValue(AttriType.Injured));
            Assert.All(form.m_DeathPlayers, p => Assert.Equal(PS.PlayerState_Death, p.m_State));
            Assert.All(form.m_InjuredPlayers, p => Assert.Equal(PS.PlayerState_Injured, p.m_State));
            if (bed && form.m_InjuredPlayers.Count > 0)
            {
                // A survivor wounded while a bed is free is sent straight to the hospital mission
                // on that square.
                Assert.IsType<MissionHospital>(form.m_InjuredPlayers[0].m_currentMission);
                Assert.Same(hospital, form.m_InjuredPlayers[0].m_currentMission.m_Square);
                wounded.Add(form.m_InjuredPlayers[0]);
            }
            if (hit.Count > 0)
                AssertText(10005, form.m_DeathPlayers.Count > 0 ? 40 : 41, form);
            died |= form.m_DeathPlayers.Count > 0;
            // Happiness is restored so losses from earlier rounds don't pile up.
            GameData.G_iHappiness = happiness;
        }
        BaseMission stay = wounded.Last().m_currentMission;
        // The hospital stay's team can't be edited, and after three days it releases the patient
        // without showing a form.
        Assert.False(stay.CanEditExecutor);
        for (int day = 0; day < 3; day++)
            game.PlayDay();
        AssertReleased(stay, wounded.Last());
        Assert.DoesNotContain(stay.m_ResultData, game.Forms);

        // Hurt while every bed is taken: waits, and takes a bed on the first day one is free.
        while (Map.GetRecoverySquare(true).Count > 0)
            Fresh(0).UpdatePlayerState(PS.PlayerState_Injured);
        Player waiting = Fresh(0);
        waiting.UpdatePlayerState(PS.PlayerState_Injured);
        Assert.Null(waiting.m_currentMission);
        // Within four days a bed frees up, since earlier stays last three days, and the waiting
        // survivor takes it.
        for (int day = 0; day < 4; day++)
            game.PlayDay();
        Assert.IsType<MissionHospital>(waiting.m_currentMission);
    }

    [Fact]
    public void ABuildChangesTheSquareType()
    {
        GameDriver game = Start();
        MapSquare house = Held(SqType.MapSquareType_House);
        int maxPeople = GameData.G_iMaxPeople;
        Player[] team = { Fresh(40), Fresh(40) };
        // The house's first build item is the church, which takes three days.
        BaseMission mission = Begin(house.GetBuildMenuItems()[0], team);
        Assert.Equal(3, mission.m_iNeedDays);

        FormData form = PlayUntilEnd(game, mission);

        Assert.Equal(3, GameData.G_iDay);
        Assert.Equal(SqType.MspSquareType_Church, house.m_SquareType);
        Assert.Equal("教堂", house.m_TemplateData.name);
        // Becoming a church lowers the camp's capacity by 2.
        Assert.Equal(maxPeople - 2, GameData.G_iMaxPeople);
        AssertText(10010, 5, form);
        Assert.Equal(1, form.m_ShowImgID);
        // Each builder rises from 40 to 45.
        Assert.All(team, p => Assert.Equal(45, p.m_iBuilder));
        AssertReleased(mission, team);
        // Once it is a church, the square offers only its church post.
        Assert.Equal(new[] { MT.MissionType_PostChurch }, house.GetBuildMenuItems().Select(m => m.m_Type));
    }

    [Fact]
    public void TrainingRaisesTheAttribute()
    {
        GameDriver game = Start();
        Player[] team = { Fresh(30), Fresh(30), Fresh(30) };
        BaseMission mission = Begin(Held(SqType.MapSquareType_Police).GetBuildMenuItems().OfType<MissionTrain>()
            .First(m => m.TrainType == Player.PlayerAttribute.PlayerAttribute_Scientist), team);
        // Training takes three survivors, so a fourth pick is refused.
        Assert.Equal(ErrorCode.ErrorCode_MissonMaxExecutor, mission.EditExecutorList(Fresh(30)));

        FormData form = PlayUntilEnd(game, mission);

        Assert.Equal(2, GameData.G_iDay);
        // Training raises scientist from 30 to 45 and leaves the other skills alone.
        Assert.All(team, p => Assert.Equal(45, p.m_iScientist));
        Assert.All(team, p => Assert.Equal(30, p.m_iLeader));
        AssertText(10008, 4, form);
        AssertReleased(mission, team);
    }

    // Three scientists of 300 points make 20% a day on the radio (five days), and finish any tech
    // at 99% in a day. Each tech takes its effect when done.
    [Fact]
    public void ALabResearchesEachTechOverDaysToItsEffect()
    {
        GameDriver game = Start();
        MapSquare lab = Held(SqType.MapSquareType_House);
        Map.ReBuildSquare(lab, SqType.MapSquareType_Research);
        // A staffed farm post is needed to see the pesticide and fertilizer effects on its output.
        BaseMission farm = Begin(Offer(Held(SqType.MapSquareType_Farm), MT.MissionType_PostFarm), Fresh(30));
        Player[] team = { Fresh(300), Fresh(300), Fresh(300) };
        ScienceManager science = GameManager.GetScienceManager();
        // Indexing with (int)tech - 1 expects the ScienceTech values to run from 1 in this order.
        Func<bool>[] flags = { () => ScienceManager.TECH_ZOMBIE_VITALS, () => ScienceManager.TECH_ZOMBIE_STEALTH, () => ScienceManager.TECH_ZOMBIE_ANTIVENOM,
            () => ScienceManager.TECH_FOOD_PRESERVATION, () => ScienceManager.TECH_FOOD_PESTICIDES, () => ScienceManager.TECH_FOOD_FERTILIZER,
            () => ScienceManager.TECH_SIGNALS, () => ScienceManager.TECH_RADIO, () => ScienceManager.TECH_ELECTRICITY };
        foreach (ScienceTech tech in Enum.GetValues(typeof(ScienceTech)))
        {
            // Every tech except Radio starts at 99%, so one day finishes it; Radio climbs 20% a
            // day from where it stands.
            if (tech != ScienceTech.Radio)
                science.SetProgress(tech, 99);
            BaseMission mission = Begin(lab.GetBuildMenuItems().OfType<MissionLab>().First(m => m.TargetTechType == tech), team);
            Assert.Equal(tech == ScienceTech.Radio ? 5 : 1, mission.m_iNeedDays);
            int addFoods = GameData.g_iAddFoods;
            List<int> progress = new List<int>();
            while (!game.Forms.Contains(mission.m_ResultData))
            {
                // While research runs, the tech's flag stays off and the tech can't be started
                // elsewhere.
                Assert.False(flags[(int)tech - 1]());
                Assert.False(science.MissionExecutable(tech));
                game.PlayDay();
                progress.Add(science.GetProgress(tech));
            }
            Assert.Equal(tech == ScienceTech.Radio ? new[] { 20, 40, 60, 80, 100 } : new[] { 100 }, progress);
            Assert.True(flags[(int)tech - 1]());
            FormData form = mission.m_ResultData;
            AssertText(10021, (int)tech, form);
            Assert.Equal(4, form.m_ShowImgID);
            AssertReleased(mission, team);
            // Pesticides double the farm post's output; fertilizer adds one per farm held.
            Assert.Equal(addFoods + (tech == ScienceTech.Pesticides || tech == ScienceTech.Fertilizer ? 1 : 0), GameData.g_iAddFoods);
            // Radio brings two survivors, and Electricity brings 20 happiness.
            Assert.Equal(tech == ScienceTech.Radio ? 2 : 0, form.TryGetAttriValue(AttriType.Population));
            Assert.All(form.m_RecruitPlayers, p => Assert.Contains(p, Players.m_listPlayer));
            Assert.Equal(tech == ScienceTech.Electricity ? 20 : 0, form.TryGetAttriValue(AttriType.Happiness));
        }
        // Across all nine techs each scientist gains 13 points, from 300 to 313.
        Assert.All(team, p => Assert.Equal(313, p.m_iScientist));
        Assert.Equal(1f, GameData.G_fPlayerDefRatio);
        Assert.True(AirportPlotMger.Instance.TryGetActionState(AA.EleTect));
        // After pesticides the farm post's output is 2.
        Assert.Equal(2, farm.TryGetMissionElementVar(ME.NumOutputFood));
        Assert.Empty(lab.GetBuildMenuItems().OfType<MissionLab>());
    }

    // Posts run with no end: the farm adds a ton a day, a guard defends at one and a half times,
    // the church and bar each add a point of happiness when their leader's interval (here one
    // day) comes round. Cancelling ends each at once.
    [Fact]
    public void PostsWorkEachDayWhileStaffedAndStopWhenCancelled()
    {
        GameDriver game = Start();
        GameManager gm = GameManager.GetGameManager();
        Map.ReBuildSquare(Held(SqType.MapSquareType_House), SqType.MspSquareType_Church);
        Map.ReBuildSquare(Held(SqType.MapSquareType_Apartment), SqType.MapSquareType_Bar);
        Player[] team = { Fresh(80), Fresh(80), Fresh(80), Fresh(80) };
        int food = GameData.g_iAddFoods;
        // The guard post is left unstarted here so the defense can be measured before its member
        // joins.
        BaseMission[] posts =
        {
            Begin(Offer(Held(SqType.MapSquareType_Farm), MT.MissionType_PostFarm), team[0]),
            Offer(Held(SqType.MapSquareType_Police), MT.MissionType_PostGuard),
            Begin(Offer(Held(SqType.MspSquareType_Church), MT.MissionType_PostChurch), team[2]),
            Begin(Offer(Held(SqType.MapSquareType_Bar), MT.MissionType_PostBar), team[3]),
        };
        // Starting the farm post adds one to the daily food gain.
        Assert.Equal(food + 1, GameData.g_iAddFoods);
        float defence = team[1].GetIdleDefToZombies() * GameData.G_fPlayerDefRatio;
        // Guarding swaps the member's idle defense for the same defense times the guard ratio,
        // each cut to an int.
        int idle = (int)defence, guarding = (int)(defence * GameData.G_fDefSquareMissionRatio), before = gm.CalculateDefense();
        Begin(posts[1], team[1]);
        Assert.Equal(before - idle + guarding, gm.CalculateDefense());

        for (int day = 0; day < 2; day++)
        {
            int happiness = GameData.G_iHappiness, forms = game.Forms.Count;
            game.PlayDay();
            // Church and bar add one happiness each per day, on top of any happiness the day's
            // distinct forms report.
            Assert.Equal(happiness + 2 + game.Forms.Skip(forms).Distinct().Sum(f => f.TryGetAttriValue(AttriType.Happiness)), GameData.G_iHappiness);
            Assert.Equal(food + 1, GameData.g_iAddFoods);
            Assert.All(posts, p => Assert.Equal(MS.MissionState_Run, p.m_State));
            Assert.DoesNotContain(game.Forms, f => posts.Any(p => p.m_ResultData == f));
        }
        // After two days the farm worker's scavenger skill and the bar leader's leader skill have
        // each risen from 80 to 82.
        Assert.Equal(82, team[0].m_iScavenger);
        Assert.Equal(82, team[3].m_iLeader);

        foreach (BaseMission post in posts.Where(p => p != posts[1]))
            post.MissionCancel();
        Assert.Equal(food, GameData.g_iAddFoods);
        before = gm.CalculateDefense();
        posts[1].MissionCancel();
        // Cancelling the guard gives back the idle defense in place of the guarding defense.
        Assert.Equal(before - guarding + idle, gm.CalculateDefense());
        // team[i] staffed posts[i], so each pair is checked together.
        for (int i = 0; i < posts.Length; i++)
            AssertReleased(posts[i], team[i]);
    }

    [Fact]
    public void AMissionWhoseTeamIsGoneOrSquareIsLostEndsWithTheAbortText()
    {
        GameDriver game = Start();
        Player trainee = Fresh(30);
        // The second police item is the trainee's mission; once the trainee dies, the result is
        // abort branch 0.
        BaseMission train = Begin(Held(SqType.MapSquareType_Police).GetBuildMenuItems()[1], trainee);
        trainee.UpdatePlayerState(PS.PlayerState_Death);
        AssertText(44444, 0, PlayUntilEnd(game, train));
        Assert.Null(train.m_Square.m_currentMission);

        // A raid takes the house being rebuilt, and a hospital with its patient, while a scout's
        // result waits on the player: the patient dies there.
        MapSquare house = Held(SqType.MapSquareType_House), ward = Held(SqType.MapSquareType_Apartment);
        Map.ReBuildSquare(ward, SqType.MapSquareType_Hospital);
        Player patient = Fresh(30);
        patient.UpdatePlayerState(PS.PlayerState_Injured);
        Player[] team = { Fresh(30), Fresh(30) };
        BaseMission scout = Begin(Offer(Far(), MT.MissionType_Scout), Fresh(30));
        // The scout holds the first square Far returns, so this call gets a different one.
        Map.OnOccupySquares(Far());
        BaseMission build = Begin(house.GetBuildMenuItems()[0], team);
        // With AutoAnswer off, forms wait in game.Waiting until a callback answers them.
        game.AutoAnswer = false;
        game.PlayDay();
        // Earlier forms are answered until the scout's result is the last one waiting.
        while (game.Waiting.Last() != scout.m_ResultData)
        {
            game.Waiting.Last().m_YesOrNoBackCall(true);
            game.Pump();
        }
        // Both squares are lost while the scout's form is still unanswered.
        Map.OnLoseSquares(house);
        Map.OnLoseSquares(ward);
        scout.m_ResultData.m_YesOrNoBackCall(true);
        game.Pump();

        // The patient dies with the ward, the build ends Cancel, and its abort form (branch 2) is
        // now waiting.
        Assert.Equal(PS.PlayerState_Death, patient.m_State);
        Assert.Null(ward.m_currentMission);
        Assert.Same(build.m_ResultData, game.Waiting.Last());
        AssertText(44444, 2, build.m_ResultData);
        Assert.Equal(MS.MissionState_Cancel, build.m_State);
        game.AutoAnswer = true;
        build.m_ResultData.m_YesOrNoBackCall(true);
        game.Pump();
        // Answering the abort releases the team, leaves the house a House and sends StartNext.
        AssertReleased(build, team);
        Assert.Equal(SqType.MapSquareType_House, house.m_SquareType);
        Assert.Equal(UIEventID.UIEventID_StartNext, game.Sent.Last());
    }
}
