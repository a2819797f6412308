/*
 * Computes, on demand, the numbers shown by information panels, settlement pages and guide text,
 * grouped into housing, survivors, equipment, food, happiness, risk, research and area regions.
 * Each property reads current state from GameData and the managers on every access, so nothing is
 * cached and repeated reads may repeat a list scan. Several values are remainders of a total minus
 * its known parts, such as apartment rooms, extra food, event happiness and building defense. They
 * hold only while each total includes the parts subtracted from it.
 */
using System.Collections.Generic;

/// <summary>
/// 信息面板的一条持续任务：人数、任务名、区域名
/// </summary>
public class PackingMissionData
{
    public int count;
    public string missionName;
    public string squareName;
}

/// <summary>
/// 信息面板、结算页面与引导文字用到的数值，每次读取都从当前游戏中计算
/// </summary>
public static class UIDataPackaging
{
    #region 住房
    //难度给的初始住房
    public static int BaseHouse
    {
        get { return GameData.StartingHouse; }
    }

    //占领的建筑带来的住房
    public static int RoomFromApartment
    {
        // Example: 14 total rooms with 10 starting rooms gives 4.
        get { return RoomTotal - BaseHouse; }
    }

    public static int RoomTotal
    {
        get { return GameData.G_iMaxPeople; }
    }

    public static int RoomLiveSurvivor
    {
        get { return GameData.G_iCurrentPeople; }
    }

    //空余住房
    public static int RoomIdle
    {
        // A negative LeftPopulation shows as 0.
        get { return UnityEngine.Mathf.Max(GameData.LeftPopulation, 0); }
    }
    #endregion

    #region 幸存者
    public static int SurvivorExcuting
    {
        get { return CountPlayers(Player.PlayerState.PlayerState_Execute); }
    }

    public static int SurvivorIdle
    {
        get { return CountPlayers(Player.PlayerState.PlayerState_Idle); }
    }

    public static int SurvivorDied
    {
        get { return CountPlayers(Player.PlayerState.PlayerState_Death); }
    }

    static int CountPlayers(Player.PlayerState state)
    {
        // Counts over the whole list, dead players included, which lets SurvivorDied use the same
        // helper.
        return GameManager.GetPlayerManager().m_listPlayer.FindAll(p => p.m_State == state).Count;
    }

    //活着的该职业人数
    public static int GetJobCount(Player.PlayerClass playerClass)
    {
        return GameManager.GetPlayerManager().m_listPlayer.FindAll(p => p.m_Class == playerClass && p.m_State != Player.PlayerState.PlayerState_Death).Count;
    }

    public static string GetJobNameByClass(Player.PlayerClass playerClass)
    {
        switch (playerClass)
        {
            case Player.PlayerClass.PlayerClass_Police:
                return "警察";
            case Player.PlayerClass.PlayerClass_Worker:
                return "工人";
            case Player.PlayerClass.PlayerClass_Scientist:
                return "科学家";
            case Player.PlayerClass.PlayerClass_Leader:
                return "领袖";
            case Player.PlayerClass.PlayerClass_Explorer:
                return "探险家";
            default:
                // Any class not listed above shows as 自由人.
                return "自由人";
        }
    }

    //属性总和最高的幸存者，活着的优先（全员阵亡时取死者中最高的）
    public static Player GetStrongestPlayer()
    {
        // An empty list returns null.
        Player strongest = null;
        foreach (Player p in GameManager.GetPlayerManager().m_listPlayer)
        {
            if (strongest == null || IsStronger(p, strongest))
                strongest = p;
        }
        return strongest;
    }

    static bool IsStronger(Player a, Player b)
    {
        bool aliveA = a.m_State != Player.PlayerState.PlayerState_Death;
        bool aliveB = b.m_State != Player.PlayerState.PlayerState_Death;
        if (aliveA != aliveB)
            return aliveA;
        // A living player beats a dead one regardless of totals, so a living total of 30 beats a
        // dead total of 50. Between players of equal status, the strict > keeps the earlier one on
        // a tie.
        return a.CalculateAttributeTotal(true) > b.CalculateAttributeTotal(true);
    }
    #endregion

    #region 装备
    static List<Equip> Equips
    {
        // Read fresh from the equipment manager on each access.
        get { return GameManager.GetEquipManager().ListEquip; }
    }

    public static int EquipCount
    {
        get { return Equips.Count; }
    }

    public static int UsedEquipCount
    {
        get { return Equips.FindAll(e => e.bIsUsed).Count; }
    }

    public static int UnUsedEquipCount
    {
        get { return Equips.FindAll(e => !e.bIsUsed).Count; }
    }
    #endregion

    #region 食物
    public static int FoodTotal
    {
        get { return GameData.G_iFoods; }
    }

    public static int FarmCount
    {
        get { return GetBuildCount(MapSquare.MapSquareType.MapSquareType_Farm); }
    }

    //农场每天的产出（与MapSquareManager.UpdateSquareBuff相同）
    public static int FarmProductFood
    {
        get
        {
            int food = 0;
            foreach (MapSquare s in GameManager.GetMapSquareManager().m_listHaveSquare)
            {
                // Farms without template data, or with zero food, are skipped, so fertilizer never
                // adds to them.
                if (s.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm && s.m_TemplateData != null && s.m_TemplateData.food > 0)
                {
                    // Example: farms yielding 3 and 2 give 5, or 7 with fertilizer's +1 per farm.
                    food += ScienceManager.TECH_FOOD_FERTILIZER ? s.m_TemplateData.food + 1 : s.m_TemplateData.food;
                }
            }
            return food;
        }
    }

    //农场之外的产出：其他建筑、岗位、科技
    public static int FarmExtraFood
    {
        // Whatever g_iAddFoods holds beyond farm output; negative if it is below farm output.
        get { return TotalProductFood - FarmProductFood; }
    }

    public static int TotalProductFood
    {
        // Reads g_iAddFoods, a separate member from the G_iAddFoods that FoodGrowth reads.
        get { return GameData.g_iAddFoods; }
    }

    //每天净增长
    public static int FoodGrowth
    {
        get { return GameData.G_iAddFoods; }
    }

    public static bool FoodScarcity
    {
        get { return FoodGrowth < 0; }
    }
    #endregion

    #region 幸福
    //教堂与酒吧保住的最低幸福
    public static int HappinessFromBuilding
    {
        get { return GameData.m_iMinHappinessValue; }
    }

    public static int HappinessFromEvent
    {
        // Example: a total of 60 with a building floor of 20 gives 40.
        get { return HappinessTotal - HappinessFromBuilding; }
    }

    public static int HappinessTotal
    {
        get { return GameData.G_iHappiness; }
    }

    static List<BaseMission> HappinessMissions
    {
        get
        {
            // Only non-null church and bar posts with at least one executor count.
            return GameManager.GetMissionManager().m_listMission.FindAll(m => m != null
                && (m.m_Type == BaseMission.MissionType.MissionType_PostChurch || m.m_Type == BaseMission.MissionType.MissionType_PostBar)
                && !Tools.IsListNullOrEmpty(m.m_Executors));
        }
    }

    //有人值守的教堂、酒吧岗位数
    public static int HappinessMissionCount
    {
        get { return HappinessMissions.Count; }
    }

    //岗位平均每天带来的幸福
    public static float HappinessGainPerDay
    {
        get
        {
            float gain = 0;
            foreach (BaseMission m in HappinessMissions)
            {
                // Each post adds 1/days per day, and non-positive values are skipped, avoiding
                // division by zero. Example: posts of 2 and 4 days give 0.5 + 0.25 = 0.75; three
                // 3-day posts sum to about 0.999, which rounds to 1.
                int days = m.TryGetMissionElementVar(BaseMission.MissionElement.NumAddHappinessDay);
                if (days > 0)
                    gain += 1f / days;
            }
            return (float)System.Math.Round(gain, 2);
        }
    }
    #endregion

    #region 风险
    public static string Difficulty
    {
        get
        {
            switch (GameData.G_Difficulty)
            {
                case GameData.GameDifficulty.GameDifficulty_Easy:
                    return "简单";
                case GameData.GameDifficulty.GameDifficulty_NORMAL:
                    return "普通";
                case GameData.GameDifficulty.GameDifficulty_HARD:
                    return "困难";
                default:
                    // Any difficulty not matched above shows as 地狱.
                    return "地狱";
            }
        }
    }

    public static string MapSize
    {
        get
        {
            // Sizes up to G_CfgCitySize[0] are small, up to [1] medium and larger ones large; for
            // example, a size of 20 between the two limits gives 中(20x20).
            string size = GameData.G_City_Size <= GameData.G_CfgCitySize[0] ? "小" : GameData.G_City_Size <= GameData.G_CfgCitySize[1] ? "中" : "大";
            return size + "(" + GameData.G_City_Size + "x" + GameData.G_City_Size + ")";
        }
    }

    //在岗守卫人数
    public static int GuardDefencerCount
    {
        get
        {
            // Counts living players whose current mission is a guard post.
            return GameManager.GetPlayerManager().m_listPlayer.FindAll(p => p.m_currentMission != null && p.m_State != Player.PlayerState.PlayerState_Death
                && p.m_currentMission.m_Type == BaseMission.MissionType.MissionType_PostGuard).Count;
        }
    }

    public static int DefenseFromBuilding
    {
        // Building defense is whatever remains of the total after guard and idle defenders.
        get { return TotolDef - DefenseFromGuardDefencer - DefenseFromIdleDefencer; }
    }

    public static int DefenseFromGuardDefencer
    {
        get { return GameManager.GetGameManager().DefencerDefense(); }
    }

    public static int DefenseFromIdleDefencer
    {
        get { return GameManager.GetGameManager().IdleDefense(); }
    }

    public static int TotolDef
    {
        get { return GameManager.GetGameManager().CalculateDefense(); }
    }

    public static int ZombieCount
    {
        get { return GameManager.GetGameManager().CalculateAroundZombies(); }
    }

    public static int Danger
    {
        get { return GameData.G_iDanger; }
    }
    #endregion

    #region 科研
    //已完成的科技名
    public static List<string> CurrentScientistAchievement
    {
        get
        {
            List<string> list = new List<string>();
            foreach (ScienceTech tech in System.Enum.GetValues(typeof(ScienceTech)))
            {
                // Finished means progress 100, the clamp ceiling in SetProgress.
                if (GameManager.GetScienceManager().GetProgress(tech) >= 100)
                {
                    // Example: Radio (8) reads build menu item 40008; without that item, the enum
                    // name is shown instead.
                    BuildMenuItem item = ConfigManager.Instance.BuildMenuConfig.GetItemById(40000 + (int)tech);
                    list.Add(item != null ? item.name : tech.ToString());
                }
            }
            return list;
        }
    }
    #endregion

    #region 区域与任务
    public static int BuildingRecovered
    {
        get { return GameData.G_iCurrentBuilding; }
    }

    public static int TotalBuildCount
    {
        get { return GameManager.GetMapSquareManager().TotalBuilds.Count; }
    }

    public static bool HallRecovered
    {
        get { return GameManager.GetMapSquareManager().HaveThisTypeSquare(MapSquare.MapSquareType.MapSquareType_TownHall); }
    }

    //占领的该类建筑数
    public static int GetBuildCount(MapSquare.MapSquareType type)
    {
        // Counts owned squares of the given type.
        return GameManager.GetMapSquareManager().m_listHaveSquare.FindAll(s => s.m_SquareType == type).Count;
    }

    public static List<PackingMissionData> MissionDatas()
    {
        List<PackingMissionData> list = new List<PackingMissionData>();
        foreach (BaseMission m in GameManager.GetMissionManager().m_listMission)
        {
            // Null entries are skipped. Missing executors count as 0, a missing template falls
            // back to the mission type name, and a missing square gives an empty name.
            if (m == null)
                continue;
            PackingMissionData data = new PackingMissionData();
            data.count = m.m_Executors == null ? 0 : m.m_Executors.Count;
            data.missionName = m.m_MissionTemplate != null ? m.m_MissionTemplate.name : m.m_Type.ToString();
            data.squareName = m.m_Square != null && m.m_Square.m_TemplateData != null ? m.m_Square.m_TemplateData.name : string.Empty;
            list.Add(data);
        }
        return list;
    }
    #endregion
}
