/*
 * A lazily created singleton that owns the game's managers and runs the day loop. Init fills
 * GameData and the managers either from the Save held by CreateGameManager or from the new-game
 * choices. Run spends food and queues the day's IRun objects in m_ListRun; GoNext takes them one
 * at a time until one stops the loop or the queue empties, and then OnRunOver checks the lose
 * conditions and tells the UI. Save writes the game state into a Save, the defence and danger
 * methods score the city against nearby zombies, and endings are counted in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using GameUI;
using UIContent;
using UnityEngine;

class GameManager
{
    /// <summary>
    /// Created on the first GetGameManager call; the static getters below all go through it.
    /// </summary>
    static GameManager G_GameManager;
    public MapSquareManager m_MapSquareManager;
    public MissionManager m_MissionManager;
    public PlayerManager m_PlayerManager;
    public ZombiesManager m_zombiesManager;
    public ConfigManager m_cfgManager;
    public ScienceManager m_ScienceManager;

    /// <summary>
    /// Account keyed by the device's unique identifier; Run reports each new day to it as the
    /// level.
    /// </summary>
    public TDGAAccount account;
    EquipManager m_EquipManager;
    /// <summary>
    /// Queue of the day's run objects, consumed from the front by GoNext.
    /// </summary>
    List<IRun> m_ListRun;

    public bool bHaveLansquenet = false;
    public const float iLansquenetDefense = 0.2f;
    /// <summary>
    /// Set when a run returns true. While it is false, an empty queue makes GoNext add a
    /// PlotNothing instead of ending the day.
    /// </summary>
    bool m_bEndSomething;


    /// <summary>
    /// The run GoNext last started; OnRunOver sets it back to null.
    /// </summary>
    public IRun currentRun = null;
    public GameManager()
	{
		m_MapSquareManager = new MapSquareManager();
		m_MissionManager = new MissionManager();
		m_PlayerManager = new PlayerManager();
		m_zombiesManager = new ZombiesManager();
		m_cfgManager = new ConfigManager();
		m_ScienceManager = new ScienceManager();
        m_EquipManager = new EquipManager();
		m_ListRun = new List<IRun>();
		GameData.G_iDay = 0;
        account = TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);
        account.SetAccountName("用户");
        account.SetAccountType(AccountType.ANONYMOUS);
    }
    public static GameManager GetGameManager() 
    {
        if (null == G_GameManager) {
            G_GameManager = new GameManager();
        }            
        return G_GameManager;
    }

    public static MapSquareManager GetMapSquareManager()
    {
        return GetGameManager().m_MapSquareManager;
    }

    public static PlayerManager GetPlayerManager()
    {
        return GetGameManager().m_PlayerManager;
    }

    public static ConfigManager GetConfigManager()
    {
        return GetGameManager().m_cfgManager;
    }

    public static MissionManager GetMissionManager()
    {
        return GetGameManager().m_MissionManager;
    }

    public static ScienceManager GetScienceManager()
    {
        return GetGameManager().m_ScienceManager;
    }

    public static ZombiesManager GetZombiesManager()
    {
        return GetGameManager().m_zombiesManager;
    }

    public static EquipManager GetEquipManager()
    {
        return GetGameManager().m_EquipManager;
    }

    //初始化游戏（新游戏或读取存档）
    public void Init()
    {
        if (CreateGameManager.m_isLoadGame)
        {  
            // InitData runs before the saved values are copied in, so the values loaded below
            // replace the ones it set. The difficulty is set first: the starting housing
            // InitData sets depends on it.
            Save loadData = CreateGameManager.m_LoadData;
            GameData.G_Difficulty = (GameData.GameDifficulty)loadData.m_GameData.iGameDifficulty;
            GameData.InitData();
            GameData.G_iDay = loadData.m_GameData.day;
            GameData.finalMission = loadData.m_GameData.finalMission;
            GameData.G_iFoods = loadData.m_GameData.iFoods;
            GameData.G_iHappiness = loadData.m_GameData.iHappiness;
            GameData.g_iAddFoods = loadData.m_GameData.iAddFoods;
            GameData.G_fPlayerDefRatio = loadData.m_GameData.fPlayerDefRatio;
            GameData.G_City_Size = loadData.m_GameData.iMapSize;
            GameData.G_City_Name = loadData.m_GameData.strCityName;

            GameData.KillZombiesCount = loadData.m_GameData.KillZombiesCount;
            GameData.ComplatedMissionCount = loadData.m_GameData.ComplatedMissionCount;
            GameData.ZombiesGroupAtkCount = loadData.m_GameData.ZombiesGroupAtkCount;
            GameData.ZombiesRandomAtkCount = loadData.m_GameData.ZombiesRandomAtkCount;

            PlotManager.Instance.InitData(loadData);
            AirportPlotMger.Instance.InitData(loadData);
            MotherNestPlotMger.Instance.InitData(loadData);
            OccupationMger.Instance.InitData(loadData);
            // The map, mission, player and science managers are replaced by the objects stored in
            // the save and then initialised from it. The zombie and equip managers keep their
            // instances and reload their data.
            m_MapSquareManager = loadData.m_listMap;
            m_MapSquareManager.InitMap(loadData);
            m_zombiesManager.Init(loadData);
            m_EquipManager.InitData(loadData);
            m_MissionManager = loadData.m_missionManager;
            m_MissionManager.Init(loadData);
            m_PlayerManager = loadData.m_listPlayer;
            m_PlayerManager.InitPlayer(loadData);
            m_ScienceManager = loadData.m_scienceInfo;
            // A save without science data gets a new manager, so Load still runs.
            if (m_ScienceManager == null)
            {
                m_ScienceManager = new ScienceManager();
            }
            m_ScienceManager.Load(loadData);

        }
        else
        {
            GameData.G_Difficulty = (GameData.GameDifficulty)CreateGameManager.m_GameDifficulty;
            // The city level is used as an index into G_CfgCitySize, so it must lie within that
            // table.
            GameData.G_City_Size = GameData.G_CfgCitySize[CreateGameManager.m_CityLevel];

            GameData.InitData();
            GameData.G_City_Name = CreateGameManager.m_CityName;
            m_MapSquareManager.InitMap(null);
            m_zombiesManager.Init(null);
            // InitData is not called on this path, so the new manager's list stays null until an
            // equip is added.
            m_EquipManager = new EquipManager();
            m_PlayerManager.InitPlayer(null);
            m_MissionManager.Init(null);
            m_ScienceManager = new ScienceManager();
            m_ScienceManager.Load(null);

            PlotManager.Instance.InitData(null);
            AirportPlotMger.Instance.InitData(null);
            MotherNestPlotMger.Instance.InitData(null);
            OccupationMger.Instance.InitData(null);
        }
        // Drops the loaded save so a later SaveGame starts from a fresh Save, and clears any runs
        // left from an earlier game.
        CreateGameManager.m_LoadData = null;
        m_ListRun.Clear();

    }
    //执行一天
    public void Run()
    {
        // The autosave to slot 3 happens before the day counter moves and before the pending-runs
        // check. It therefore runs whenever G_iDay is a multiple of 5 when Run starts, including
        // 0, even if Run then returns early.
        if(GameData.G_iDay%5 == 0)
        {
            CreateGameManager.SaveGame(3);
        }
        // A new day cannot start while runs from the previous day are still queued.
        if (m_ListRun.Count > 0)
        {
            Tools.LogError("还有未执行完的 运行对象");
            return;
        }
        GameData.G_iDay++;

        account.SetLevel(GameData.G_iDay);

        // Food is spent before any run is queued, so the hunger check at the end sees the new
        // total.
        ConsumeFood();
        //僵尸
        m_ListRun.AddRange(m_zombiesManager.GetRuns());
       //剧情
        m_ListRun.AddRange(PlotManager.Instance.GetRuns());
        //没有床位的伤员: 每天再找空着的病床
        m_MapSquareManager.TryAddInjuredMission(m_PlayerManager.GetInjuredPlayer().FindAll(p => p.m_currentMission == null));
        //任务
        m_ListRun.AddRange(m_MissionManager.GetRuns());
        // Added last, so starvation runs after zombies, plots and missions.
        AddHungerPlot();

        // Reset so that GoNext starts the day as if no run had stopped yet.
        m_bEndSomething = false;
        GoNext();
    }

    public bool TryMoveRunObjToNext(IRun run)
    {
        if (run == null || null == m_ListRun)
        {
            Tools.LogError("TryInsertedRunObj Failed");
            return false;
        }
        if (m_ListRun.Contains(run))
        {
            m_ListRun.Remove(run);
        }

        // GoNext takes index 0 next, so this run moves ahead of everything else in the queue.
        m_ListRun.Insert(0, run);
        return true;
    }

    public bool TryRemoveRunObj(IRun run)
    {
        if (run == null || null == m_ListRun)
        {
            Tools.LogError("TryRemoveRunObj Failed");
        }
        // Returns true only when the run was queued and has now been removed.
        if (m_ListRun.Contains(run))
        {
            m_ListRun.Remove(run);
            return true;
        }
        return false;
    }



    public void ClearAllRuns()
    {
        if (null != m_ListRun)
        {
            m_ListRun.Clear();
        }
    }


    // 扣除每日粮食,如果不够粮食玩家会死亡
    public void ConsumeFood()
    {      
        // Net daily food is the daily gain minus one per living person. A gain of 10 with 12 alive
        // passes -2 to UpdateFood.
        int foods = GameData.g_iAddFoods - m_PlayerManager.GetNumberLive();
        GameData.UpdateFood(foods);       
        UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo, null);
    }

    //执行饥饿事件
    void AddHungerPlot()
    {
        // A negative m_iFoods queues one PlotStarve.
        if(GameData.m_iFoods >= 0)
            return;

        Plot starvePlot = PlotManager.Instance.CreatePlot<PlotStarve>(false);
        m_ListRun.Add(starvePlot);
    }


    //计算防御 (List<MapSquare>)
    public int IdleDefense()
    {
        int idleDef = 0;
        foreach(Player p in m_PlayerManager.m_listPlayer)
        {
            if( p.m_State == Player.PlayerState.PlayerState_Idle)
            {
                // The product is cast to int for each player, so fractions are dropped before
                // summing: three players at 2.7 each give 6, not 8.
                idleDef += (int)(p.GetIdleDefToZombies() * GameData.G_fPlayerDefRatio);
            }
        }
        return idleDef;
    }

    public int DefencerDefense()
    {
        int guardDef = 0;
        foreach (Player p in m_PlayerManager.m_listPlayer)
        {
            if (p.m_currentMission != null && p.m_State != Player.PlayerState.PlayerState_Death &&p.m_currentMission.m_Type == BaseMission.MissionType.MissionType_PostGuard)
            {
                // Guards get G_fDefSquareMissionRatio on top of the player ratio. Dead players are
                // skipped even if they still hold a mission.
                guardDef += (int)(p.GetIdleDefToZombies() * GameData.G_fPlayerDefRatio*GameData.G_fDefSquareMissionRatio);
            }
        }
        return guardDef;
    }

    public int CalculateDanger(bool random = false)
    {
        int def = CalculateDefense();
        // random is passed on so that a random check leaves out today's zombie group.
        int around = CalculateAroundZombies(random);
        // Danger is 0 while defence covers the zombies and then rises with the excess. The scale
        // is 900/7 ≈ 128.57, clamped to 0..90. For example, 120 zombies against 100 defence gives
        // 0.2 * 128.57 = 25, and a 70% excess reaches the cap of 90. With no defence any zombie
        // gives the cap.
        if (def <= 0)
        {
            return around > 0 ? 90 : 0;
        }
        float dangerRatio = (float)around / def - 1;
        float maxDanger = 10f / 7f * 90;
        int dangerLevel = (int)(maxDanger * dangerRatio);
        dangerLevel = Tools.GameMinMax(dangerLevel, 0, 90); 
        return dangerLevel;
    }

    //周围僵尸总数
    public int CalculateAroundZombies(bool random = false)
    {
        int zombies = 0;
        foreach (MapSquare square in m_MapSquareManager.m_listAdjoinSquare)
        {
            zombies += square.m_iNumZombies;
        }
        // Today's attacking group adds to the count only in the non-random check.
        if(GetZombiesManager().ZombieAtkToday && !random)
        {
            zombies += GetZombiesManager().ZombiesGroupCount;
        }
        return zombies;
    }

    //计算防御 (List<MapSquare>)
    public int CalculateDefense()
    {
        int defence = 0;
        foreach (Player p in m_PlayerManager.m_listPlayer)
        {
            // The else-if counts each player once, so an idle player is never also scored as a
            // guard. Together the two branches equal IdleDefense plus DefencerDefense.
            if (p.m_State == Player.PlayerState.PlayerState_Idle)
            {
                defence += (int)(p.GetIdleDefToZombies() * GameData.G_fPlayerDefRatio);
            }
            else if (p.m_currentMission != null && p.m_State != Player.PlayerState.PlayerState_Death&&p.m_currentMission.m_Type == BaseMission.MissionType.MissionType_PostGuard)
            {
                defence += (int)(p.GetIdleDefToZombies() * GameData.G_fPlayerDefRatio*GameData.G_fDefSquareMissionRatio);
            }
        }
        int sccount = GetMapSquareManager().m_listHaveSquare.Count(p => p.m_SquareType == MapSquare.MapSquareType.MapSquareType_Police || p.m_SquareType == MapSquare.MapSquareType.MapSquareType_DefenceShop
        || p.m_SquareType == MapSquare.MapSquareType.MapSquareType_DefenceWalmart || p.m_SquareType == MapSquare.MapSquareType.MapSquareType_Firestation);
        // Each owned police, defence shop, defence walmart or fire station square adds a flat 15,
        // so two such squares add 30.
        sccount *= 15;
        defence += sccount;

        return defence;
    }

    //保存游戏数据
    public void Save(Save tSave)
    {

        // Cleared first, so saving into a reused Save replaces its old contents instead of adding
        // to the lists the managers append to.
        tSave.Clear();
        tSave.m_GameData.day = GameData.G_iDay; 
        tSave.m_GameData.finalMission = GameData.finalMission;
        tSave.m_GameData.iFoods = GameData.G_iFoods;
        tSave.m_GameData.iAddFoods = GameData.g_iAddFoods;
        tSave.m_GameData.iHappiness = GameData.G_iHappiness;
        tSave.m_GameData.fPlayerDefRatio = GameData.G_fPlayerDefRatio;

        tSave.m_GameData.iMapSize = GameData.G_City_Size;
        tSave.m_GameData.iGameDifficulty = (int)GameData.G_Difficulty;
        tSave.m_GameData.strCityName = GameData.G_City_Name;

        tSave.m_GameData.KillZombiesCount = GameData.KillZombiesCount;
        tSave.m_GameData.ComplatedMissionCount = GameData.ComplatedMissionCount;
        tSave.m_GameData.ZombiesGroupAtkCount = GameData.ZombiesGroupAtkCount;
        tSave.m_GameData.ZombiesRandomAtkCount = GameData.ZombiesRandomAtkCount;    

        m_MapSquareManager.Save(tSave);
        m_EquipManager.Save(tSave);
        m_PlayerManager.Save(tSave);
        m_zombiesManager.Save(tSave);
        m_MissionManager.Save(tSave);
        PlotManager.Instance.Save(tSave);
        AirportPlotMger.Instance.Save(tSave);
        MotherNestPlotMger.Instance.Save(tSave);
        OccupationMger.Instance.Save(tSave);
        // The science manager object itself is stored, and Init puts it back in place on load.
        tSave.m_scienceInfo = m_ScienceManager;
        m_ScienceManager.Save(tSave);
    }

    public void GoNext()
    {
        if (m_ListRun.Count <= 0)
        {
            if (!m_bEndSomething)
            {
                // With nothing queued and no run stopped yet, a PlotNothing is queued and
                // processed before the day can end.
                Plot plot = PlotManager.Instance.CreatePlot<PlotNothing>(true);
                m_ListRun.Add(plot);
                GoNext();
                return;
            }
            OnRunOver();
            return;
        }


        // Runs are taken from the front, so TryMoveRunObjToNext's insert at index 0 decides what
        // runs next.
        currentRun = m_ListRun[0];
        m_ListRun.RemoveAt(0);

        // A true result leaves the rest of the queue and returns without ending the day. A false
        // result moves straight on to the next run.
        if (true == currentRun.Run(GameData.G_iDay))
        {
            m_bEndSomething = true;
        }
        else
        {
            GoNext();
        }
    }

    void OnRunOver()
    {
        currentRun = null;
        // Fewer than 3 people, or fewer than 3 buildings, ends the game before the day-pass event
        // and the UI refresh are sent.
        if (GameData.G_iCurrentPeople < 3)
        {
            CallGameOver(GameOverType.Lose_AllDeath);
            return;
        }
        if (GameData.G_iCurrentBuilding < 3)
        {
            CallGameOver(GameOverType.Lose_LostSquare);
            return;
        }

        MapEventManager.Instance.Dispatch(EventId.OnDayPass);

        UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo, null);
        UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_StartNext, null);

    }

    /// <summary>
    /// 调用游戏结束 会调用UIEvent.UIEventID_GameOver事件，并阻止游戏转入下一天
    /// </summary>
    public void CallGameOver(GameOverType type)
    {
        TDGAMission.OnCompleted(type.ToString());
        // PlayerPrefs.GetInt gives 0 for a missing key, so the first time an ending is reached its
        // count becomes 1. The count persists across games.
        int count = TryGetOverReachCount(type);
        count++;
        PlayerPrefs.SetInt(type.ToString(),count);
        // Emptying the queue stops any runs left in the day.
        ClearAllRuns();
        GameOverEvent overEvent = new GameOverEvent(type);
        UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_GameOver, overEvent);
        UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_StartNext, null);
    }

    //获得过指定结局的状态
    public bool GetGameOverPlotState(GameOverType type)
    {
        return TryGetOverReachCount(type) > 0;
    }

    int TryGetOverReachCount(GameOverType overType)
    {
        string key = overType.ToString();
        return PlayerPrefs.GetInt(key);
    }

    public List<KeyValuePair<GameOverType, bool>> GetGameAchievement()
    {
        List<KeyValuePair<GameOverType, bool>> list = new List<KeyValuePair<GameOverType, bool>>();
        // Lists the four win endings in a fixed order, each paired with whether it has been
        // reached at least once.
        GameOverType type = GameOverType.Win_OccupationAll;
        bool bCompleted = GetGameOverPlotState(type);
        list.Add(new KeyValuePair<GameOverType, bool>(type, bCompleted));

        type = GameOverType.Win_AirportAway;
        bCompleted = GetGameOverPlotState(type);
        list.Add(new KeyValuePair<GameOverType, bool>(type, bCompleted));

        type = GameOverType.Win_BuildConstitution;
        bCompleted = GetGameOverPlotState(type);
        list.Add(new KeyValuePair<GameOverType, bool>(type, bCompleted));

        type = GameOverType.Win_DestroyMotherNest;
        bCompleted = GetGameOverPlotState(type);
        list.Add(new KeyValuePair<GameOverType, bool>(type, bCompleted));

        return list;
    }
}
