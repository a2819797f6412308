/*
 * Resolves away missions sent from the fort to a map square: clearing zombies, fortifying,
 * recruiting, scavenging and scouting. An abstract base turns the square's distance, zombie count
 * and scouting state, less the executors' defence, into a danger chance. When the mission
 * resolves, the base rolls that chance to injure or kill executors and marks the square as
 * scouted. Each subclass adds its own assessment figures through UpdateMissinAssessment and its
 * own entry rules in CanExecute. Its OnMissionCalculate mostly calls the base first, so that
 * deaths and injuries are already in m_ResultData when it picks the result branch in _BranchID.
 */
using GameUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared base for away missions, holding the danger assessment and the casualty roll. DangerChance
/// starts at 100 until an assessment with a square and executors replaces it.
/// </summary>
[Serializable]
public abstract class MissionAway : BaseMission
{
    public MissionAway(MissionType type, MissionAttri attri) : base(type, attri, MaxExecutorCount)
    {
        m_MissionElements.Add(MissionElement.DangerChance, 100);
    }

    // 任务评估
    protected override void MissionAssessment()
    {
        int danger = CalculateDanger();
        // Scouting is exempt from the guide tip because its own OnMissionCalculate never calls
        // this class's casualty roll.
        if (danger >= 25 && m_Type != MissionType.MissionType_Scout)
        {
            UIGameConfig.Instance.ShowGameGuide(GuideType.TASK_TIP, "0", 1);
        }
        UpdateMissinAssessment(MissionElement.DangerChance, danger);
    }

    // 计算危险度
    private int CalculateDanger()
    {
        // With no square or no executors this returns 100, which the 0 to 90 clamp below cannot
        // produce, so an unstaffed mission shows the highest danger.
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
        {
            return 100;
        }

        // Clearing starts at 15 and the other types at 5. A mother-nest mission overrides either
        // to 250, which on its own already exceeds the 90 cap.
        var dangerBase = m_Type == MissionType.MissionType_AwayClear ? 15 : 5;

        // 母巢灭杀任务增加额外危险
        if(m_Type == MissionType.MissionType_DestroyMotherNest)
        {
            dangerBase = 250;
        }

        var dangerTech = ScienceManager.TECH_ZOMBIE_STEALTH ? 2 : 10;
        // Refreshes the square's distance before m_iDistanceFromFort is read on the next line.
        GameManager.GetMapSquareManager().OnSquaresDistance(m_Square);
        // A square at distance 1 adds nothing. At distance 4 it adds 30 without the stealth tech,
        // or 6 with it.
        var dangerSquare_Distance = (m_Square.m_iDistanceFromFort - 1) * dangerTech;
        var dangerSquare_numZombies = m_Square.m_iNumZombies;
        // This curve rises quickly and then flattens toward 55. For example, 100 zombies give
        // 49500 / 1400 = 35.36, floored to 35, and the line below weights that by 3.
        var danderSquare_zombieScale = Mathf.FloorToInt(495 * dangerSquare_numZombies / (9 * dangerSquare_numZombies + 500f));
        var dangerSquare_Scurry = m_Square.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy ? 15 : 0;
        // Worked example: a clearing at distance 3 without stealth, with 100 zombies, unscouted,
        // gives 15 + 20 + 105 + 15 = 155 before the executors' defence is subtracted.
        var dangerDetail = dangerBase + dangerSquare_Distance + 3 * danderSquare_zombieScale + dangerSquare_Scurry;

        int dangerPlayerReduce = 0;
        foreach (var player in m_Executors)
        {
            if (player != null)
            {
                dangerPlayerReduce += player.GetDefToZombies();
            }
        }
        if(ScienceManager.TECH_ZOMBIE_ANTIVENOM)
        {
            // Antivenom raises the total defence by 10%, truncated, so 25 becomes 27.
            dangerPlayerReduce = (int)(1.1f * dangerPlayerReduce);
        }

        var danger = dangerDetail - dangerPlayerReduce;
        // The result is held between 0 and 90, so an assessed mission always keeps some chance of
        // passing the roll below.
        danger = Tools.GameMinMax(danger, 0, 90);

        return danger;
    }

    protected override void OnMissionCalculate()
    {
        // 攻击不仅拥有危险，如果任务失败还会发生伤亡
        float danger = TryGetMissionElementVar(MissionElement.DangerChance);
        // Random.Range with int bounds returns 0 to 99, so a danger of 0 never triggers casualties
        // and a danger of 90 triggers them on 90 of 100 values.
        if (UnityEngine.Random.Range(0, 100) < danger)
        {
            var playerNum = Tools.GameMinMax(m_Executors.Count, 1, 8);
            var day = Tools.GameMinMax(GameData.G_iDay, 1, 45);
            // Day is clamped to 1 to 45, so the exponent ranges from 1.01 to 1.45 and later days
            // make the same danger hurt more.
            var weigth = 1 + day / 100f;
            // For example, danger 60 on day 30 gives 60^1.3 / 60, which is about 3.4.
            var injureValue = Mathf.Pow(danger, weigth) / 60f;
            // day / 6 is integer division, so days 1 to 5 give 0 and are lifted to 1. Day 30
            // allows up to 5 casualties, never more than the executor count.
            var injureNum = Tools.GameMinMax(Mathf.CeilToInt(day / 6), 1, playerNum);
            // Continuing the example, 3.4 × the loss multiplier (taken as 1) rounds up to 4,
            // within the limit of 5, so four executors are hit.
            var injureCount = Tools.GameMinMax(Mathf.CeilToInt(injureValue * GameData.lossMultiplier()), 1, injureNum);
            List<Player> hitPlayers = new List<Player>();
            for (int i = 0; i < injureCount; i++)
            {
                // Each pick draws only from executors not yet hit, so no executor is injured twice
                // in one roll.
                var player = Tools.RandomListItem(m_Executors.FindAll(p => !hitPlayers.Contains(p)));
                if (player == null) continue;
                hitPlayers.Add(player);
            }

            if (hitPlayers.Count > 0)
            {
                TaskInjureSurvivor(hitPlayers);
            }
        }

        // 执行任务人数大于0
        m_isSuccess = m_Executors.Count > 0 ? true : false;

        // 出发未探查的区域
        if (m_Square.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy)
        {
            m_Square.m_state = MapSquare.MapSquareState.MapSquareState_Spy;
            MapPositionEventDispatch(EventId.Detected);
        }
    }

    // 任务 致伤幸存者
    public void TaskInjureSurvivor(List<Player> tempDeathList)
    {
        for (int i = 0; i < tempDeathList.Count; i++)
        {
            var player = tempDeathList[i];
            // 玩家伤亡
            float injureProp = GameData.injureBaseRate;
            // 危险增加伤亡率
            injureProp += (100 - TryGetMissionElementVar(MissionElement.DangerChance)) / 3;
            var playerAtt = player.CalculateAttributeTotal(true);
            // 人物能力值降低伤亡率
            injureProp += playerAtt / 3f;

            // 玩家是否重伤
            var isInjure = UnityEngine.Random.Range(0, 100) < injureProp ? true : false;
            player.UpdatePlayerState(isInjure ? Player.PlayerState.PlayerState_Injured : Player.PlayerState.PlayerState_Death);

            if (isInjure)
            {
                m_ResultData.m_InjuredPlayers.Add(player);
            }
            else
            {
                m_ResultData.m_DeathPlayers.Add(player);
            }
        }
    }
}

#region 清理区域
/// <summary>
/// Clears zombies from a square over 2 days, training Attack and reducing the square's zombie
/// count.
/// </summary>
[Serializable]
public class MissionAwayClear : MissionAway
{
    public MissionAwayClear() : base(MissionType.MissionType_AwayClear, MissionAttri.Attack)
    {
        m_iNeedDays = 2;
        m_MissionElements.Add(MissionElement.NumKillZombies, 0);
    }

    public override bool CanExecute()
    {
        if (!base.CanExecute()) return false;

        // Clearing is refused on a square with no zombies, using the template's refusal text.
        if(m_Square.m_iNumZombies <= 0)
        {
            m_executeDeniedReason = m_MissionTemplate.dissatisfyDoc;
            return false;
        }

        m_executeDeniedReason = m_MissionTemplate.executeDoc;
        return true;
    }

    // 任务评估
    protected override void MissionAssessment()
    {
        // 计算 安全度
        base.MissionAssessment();
        // 计算 杀死僵尸
        int numKillZombies = CalculateClearNumZombies();

        if(ScienceManager.TECH_ZOMBIE_VITALS)
        {
            // The vitals tech raises kills by 25%, truncated, before the count is capped at the
            // zombies actually present.
            numKillZombies = (int)(1.25f * numKillZombies);
        }
        numKillZombies = Mathf.Min(numKillZombies, m_Square.m_iNumZombies);
        UpdateMissinAssessment(MissionElement.NumKillZombies, numKillZombies);
    }

    public override List<ElementValue> GetMissionAssessment()
    {
        var mes = base.GetMissionAssessment();
        var t = MissionElement.NumAroundZombies;
        var v = m_Square.m_iNumZombies;
        if(m_Square.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy)
        {
            // An unscouted square reports -1 instead of its real zombie count.
            v = -1;
        }
        mes.Add(new ElementValue(t, v));

        t = MissionElement.DangerChance;
        v = TryGetMissionElementVar(t);
        mes.Add(new ElementValue(t, v));

        t = MissionElement.NumKillZombies;
        v = TryGetMissionElementVar(t);
        mes.Add(new ElementValue(t, v));

        return mes;
    }

    // 计算 地点僵尸清理 
    private int CalculateClearNumZombies()
    {
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
        {
            return 0;
        }

        float numKillZombieValue = 0;
        for (int i = 0; i < m_Executors.Count; i++)
        {
            var att = m_Executors[i].GetAttackToValue();
            numKillZombieValue += 2 + (2f / 3f) * att;
        }

        return (int)numKillZombieValue;
    }

    protected override void OnMissionCalculate()
    {
        // 可以多次清理僵尸
        base.OnMissionCalculate();
        if (m_isSuccess)
        {
            var clearCount = TryGetMissionElementVar(MissionElement.NumKillZombies);
            var preNumZombie = m_Square.m_iNumZombies;
            // The zombie count cannot go negative. Reaching zero records the current day as the
            // square's clear day.
            m_Square.m_iNumZombies = Mathf.Max(0, m_Square.m_iNumZombies - clearCount);
            if (m_Square.m_iNumZombies <= 0)
            {
                m_Square.m_iClearZombiesDay = GameData.G_iDay;
            }

            // Kills are reported as the smaller of the planned count and the zombies that were
            // present, so a surplus is not reported.
            m_ResultData.UpdateAttriItem(AttriType.ZombiesKilled, Mathf.Min(clearCount, preNumZombie));
            int attAdd = 0;
            for (int i = 0; i < m_Executors.Count; i++)
            {
                attAdd += 5;
                // Every executor gains 5 Attack after a successful clearing, whether or not they
                // were injured, and the total is reported.
                m_Executors[i].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Attack, 5);
            }
            m_ResultData.UpdateAttriItem(AttriType.Attack, attAdd);

            if (m_ResultData.m_DeathPlayers.Count == 0)
            {
                if (m_ResultData.m_InjuredPlayers.Count == 0)
                {
                    // A clean success uses branch 1 if zombies remain and branch 2 if the square
                    // is now empty. Any injury gives 5 and any death gives 4, with death taking
                    // precedence.
                    _BranchID = m_Square.m_iNumZombies > 0 ? 1 : 2;
                }
                else
                {
                    _BranchID = 5;
                }
            }
            else
            {
                _BranchID = 4;
            }
        }
        else
        {
            if (m_ResultData.m_DeathPlayers.Count > 0)
            {
                // On failure, branch 9 reports deaths and 6 reports none.
                _BranchID = 9;
            }
            else
            {
                _BranchID = 6;
            }
        }
    }
}
#endregion

#region 收复地点
/// <summary>
/// Takes over a cleared square next to the fort. It needs no zombies and adjacency, and its
/// duration depends on the executors' builder skill.
/// </summary>
[Serializable]
class MissionAwayFortify : MissionAway
{
    public MissionAwayFortify() : base(MissionType.MissionType_Fortify, MissionAttri.Builder)
    {
        // -1 means the duration is not yet known. It stays -1 after assessment when there is no
        // square or no executors.
        m_iNeedDays = -1;
    }

    protected override void MissionAssessment()
    {
        base.MissionAssessment();
        m_iNeedDays = CalculateNeedDay();

        Tools.Log("收复 所需 天数" + m_iNeedDays);
    }

    public override List<ElementValue> GetMissionAssessment()
    {
        return base.GetMissionAssessment();
    }

    public override bool CanExecute()
    {
        if (!base.CanExecute()) return false;

        if (m_Square.m_iNumZombies > 0)
        {
            m_executeDeniedReason = m_MissionTemplate.dissatisfyDoc;
            return false;
        }

        // Only squares in the map manager's list of adjoining squares can be fortified, so distant
        // cleared squares are refused with their own text.
        if (!GameManager.GetMapSquareManager().m_listAdjoinSquare.Contains(m_Square))
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_TooFarToFortify);
            return false;
        }

        m_executeDeniedReason = m_MissionTemplate.executeDoc;
        return true;
    }

    private int CalculateNeedDay()
    {
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
        {
            return -1;
        }

        int builder = 0;
        for (int i = 0; i < m_Executors.Count; i++)
        {
            builder += m_Executors[i].GetBuilder(true);
        }

        // Builder skill is summed and then divided by 10 as integers. A sum of 73 becomes 7, which
        // means 2 days, and any sum under 10 means 5 days.
        builder /= 10;

        int d = builder >= 11 ? 1 : builder >= 7 ? 2 : builder >= 4 ? 3 : builder >= 1 ? 4 : 5;
        return d;
    }

    protected override void OnMissionCalculate()
    {
        // 只有成功 才能收复该地点
        m_isSuccess = true;
        if (m_isSuccess)
        {
            // 收复地点+2公告板容量
            if(m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_Apartment || m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_House)
            {
                m_ResultData.UpdateAttriItem(AttriType.BuildingCap, 2);
            }
            // 收复地点一半食物
            int foodNum = m_Square.m_iNumFoods / 2;
            m_Square.m_iNumFoods -= foodNum;
            GameData.UpdateFood(foodNum);
            if (foodNum > 0)
            {
                m_ResultData.UpdateAttriItem(AttriType.Food, foodNum);
            }
            // 损坏的机场使用单独的结果分支
            if (m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_BrokenAirport)
            {
                // Branch IDs here are mostly the square type cast to int. The broken airport and
                // the town hall with a constitution available use the reserved values 111 and 100.
                _BranchID = 111;
            }
            else if (m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_TownHall)
            {
                if (OccupationMger.Instance.CanStartCreateConstituion)
                {
                    Tools.Log("打开 市政厅立宪任务提示");
                    // 在地图上显示拍手标志
                    GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_TownHall, true);
                    _BranchID = 100;
                }
                else
                {
                    _BranchID = (int)m_Square.m_SquareType;
                }
            }
            else
            {
                _BranchID = (int)m_Square.m_SquareType;
            }

            // After the branch is chosen, the square is occupied, added to the result, and has
            // survivors moved to it by the map manager. Every executor then gains 5 Builder.
            GameManager.GetGameManager().m_MapSquareManager.OnOccupySquares(m_Square, false);
            m_ResultData.m_Square.Add(m_Square);
            GameManager.GetGameManager().m_MapSquareManager.MoveSurivers(m_Square);

            for (int i = 0; i < m_Executors.Count; i++)
            {
                m_Executors[i].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Builder, 5);
            }
        }
    }

    public override void FinishMission()
    {
        // Sends the Recover map event before the base finishes the mission.
        MapPositionEventDispatch(EventId.Recover);
        base.FinishMission();
    }
}
#endregion

#region 招募
/// <summary>
/// Recruits survivors from a scouted square, up to two per success, as long as the fort has room
/// for more people.
/// </summary>
[Serializable]
public class MissionAwayRecruit : MissionAway
{
    public MissionAwayRecruit() : base(MissionType.MissionType_Recruit, MissionAttri.Leader)
    {
        m_iNeedDays = 1;
        UpdateMissinAssessment(MissionElement.RecruitChance, 0);
    }

    public override bool CanExecute()
    {
        if (!base.CanExecute()) return false;

        // Recruiting needs a scouted square, survivors in it and free population capacity. These
        // checks run in that order and the first failure sets the refusal text.
        if (m_Square.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy)
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_Square_NoSpy);
            return false;
        }

        if (m_Square.m_iNumSurvivor <= 0)
        {
            m_executeDeniedReason = m_MissionTemplate.dissatisfyDoc;
            return false;
        }

        if (GameData.G_iCurrentPeople >= GameData.G_iMaxPeople)
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_Nopopulation);
            return false;
        }

        m_executeDeniedReason = m_MissionTemplate.executeDoc;
        return true;
    }

    // 任务 评估
    protected override void MissionAssessment()
    {
        base.MissionAssessment();
        int resultNum = CalculateRecruitChance();
        if(ScienceManager.TECH_SIGNALS)
        {
            // The signals tech adds 20 but keeps the 95 cap that CalculateRecruitChance also
            // applies.
            resultNum = Mathf.Min(resultNum + 20, 95);
        }
        UpdateMissinAssessment(MissionElement.RecruitChance, resultNum);
    }

    public override List<ElementValue> GetMissionAssessment()
    {
        var mes = base.GetMissionAssessment();
        var t = MissionElement.RecruitChance;
        var v = TryGetMissionElementVar(t);
        mes.Add(new ElementValue(t, v));

        t = MissionElement.DangerChance;
        v = TryGetMissionElementVar(t);
        mes.Add(new ElementValue(t, v));

        t = MissionElement.NumSurvival;
        v = m_Square.m_iNumSurvivor;
        mes.Add(new ElementValue(t, v));

        return mes;
    }

    // 计算招募概率
    public int CalculateRecruitChance()
    {
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
        {
            return 20;
        }

        float resultNum = 20f;
        for (int i = 0; i < m_Executors.Count; i++)
        {
            resultNum += 7 + m_Executors[i].GetLeaderToValue() * 1.5f;
        }

        resultNum = Math.Min(resultNum, 95);
        return (int)resultNum;
    }

    protected override void OnMissionCalculate()
    {
        base.OnMissionCalculate();

        bool isRecruit = false;
        int recruitNum = 0;
        // 是否有机器人
        bool isHaveWorker = false;
        // The population is checked again here because it may have filled between dispatch and
        // resolution. A full fort skips both recruiting and the Leader training.
        if (m_isSuccess && GameData.G_iCurrentPeople < GameData.G_iMaxPeople)
        {
            // 计算 是否能招募幸存者
            if (UnityEngine.Random.Range(0, 100) <= TryGetMissionElementVar(MissionElement.RecruitChance))
            {
                isRecruit = true;
                // Two recruits are taken when at least two places are free, otherwise one. This is
                // then lowered to the survivors left in the square.
                recruitNum = GameData.G_iMaxPeople - GameData.G_iCurrentPeople > 1 ? 2 : 1;
                int surivorNum = m_Square.m_iNumSurvivor;
                if (surivorNum < recruitNum)
                {
                    recruitNum = surivorNum;
                }
                // 执行招募
                if (recruitNum > 0)
                {
                    for (int i = 0; i < recruitNum; i++)
                    {
                        m_Square.m_iNumSurvivor--;
                        Player player = GameManager.GetGameManager().m_PlayerManager.CreatePlayer(-1);
                        if(player.m_Class == Player.PlayerClass.PlayerClass_Worker)
                        {
                            // Recording whether a Worker-class player was created lets the branch
                            // selection below pick the worker result.
                            isHaveWorker = true;
                        }
                        GameManager.GetGameManager().m_PlayerManager.AddPlayer(player);
                        m_ResultData.m_RecruitPlayers.Add(player);
                    }

                    m_ResultData.UpdateAttriItem(AttriType.Population, recruitNum);
                }
            }

            // 更新经验
            for (int i = 0; i < m_Executors.Count; i++)
            {
                m_Executors[i].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Leader, 5);
            }
        }

        if (!m_isSuccess)
        {
            // Failure uses branch 0 with deaths or 5 without. On success, deaths, then injuries,
            // then a full fort decide the non-recruit branches in that order.
            _BranchID = m_ResultData.m_DeathPlayers.Count > 0 ? 0 : 5;
        }
        else
        {
            if(!isRecruit)
            {
                if(m_ResultData.m_DeathPlayers != null && m_ResultData.m_DeathPlayers.Count > 0)
                {
                    _BranchID = 3;
                }
                else if (m_ResultData.m_InjuredPlayers != null && m_ResultData.m_InjuredPlayers.Count > 0)
                {
                    _BranchID = 5;
                }
                else if(GameData.G_iCurrentPeople == GameData.G_iMaxPeople)
                {
                    _BranchID = 8;
                }
                else
                {
                    _BranchID = 10;
                }
            }
            else
            {
                if (m_ResultData.m_DeathPlayers != null && m_ResultData.m_DeathPlayers.Count > 0)
                {
                    _BranchID = 2;
                }
                else if (m_ResultData.m_InjuredPlayers != null && m_ResultData.m_InjuredPlayers.Count > 0)
                {
                    _BranchID = 4;
                }
                else if (recruitNum < 2 && m_Square.m_iNumSurvivor != 0)
                {
                    // With fewer than two recruits while survivors remain, branch 9 is used.
                    // Otherwise branches 6 and 1 each need a further coin flip above 50, and
                    // branch 7 is the fallback.
                    _BranchID = 9;
                }
                else if (recruitNum == 2 && UnityEngine.Random.Range(0, 100) > 50)
                {
                    _BranchID = 6;
                }
                else if (isHaveWorker && UnityEngine.Random.Range(0, 100) > 50)
                {
                    _BranchID = 1;
                }
                else
                {
                    _BranchID = 7;
                }
            }
        }
    }
}
#endregion

#region 搜刮
/// <summary>
/// Searches a square for food and equipment. It gains food, possibly happiness, equipment and
/// airport fuel, and trains Scavenger.
/// </summary>
[Serializable]
public class MissionAwayScavenge : MissionAway
{
    public MissionAwayScavenge() : base(MissionType.MissionType_Scavenge, MissionAttri.Scavenger)
    {
        m_iNeedDays = 1;
        UpdateMissinAssessment(MissionElement.EquipChance, 0);
        UpdateMissinAssessment(MissionElement.NumOutputFood, 0);
    }

    public override bool CanExecute()
    {
        if (!base.CanExecute()) return false;

        string v;
        // Only a scouted square whose food-or-equipment level is 0 is refused. Unscouted squares
        // can always be scavenged once the base checks pass.
        if (m_Square.m_state == MapSquare.MapSquareState.MapSquareState_Spy &&
            m_Square.FoodOrEquipNumLevel(out v) == 0)
        {
            m_executeDeniedReason = m_MissionTemplate.dissatisfyDoc;
            return false;
        }

        m_executeDeniedReason = m_MissionTemplate.executeDoc;
        return true;
    }

    public override List<ElementValue> GetMissionAssessment()
    {
        var mes = base.GetMissionAssessment();
        var t = MissionElement.DangerChance;
        var v = TryGetMissionElementVar(t);
        mes.Add(new ElementValue(t, v));

        if(m_Square.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy)
        {
            // -1  表示 ？？？
            t = MissionElement.NumOutputFood;
            // Food output is hidden as -1 for unscouted squares, while the equipment chance is
            // still shown.
            v = -1;
            mes.Add(new ElementValue(t, v));

            t = MissionElement.EquipChance;
            v = TryGetMissionElementVar(t);
            mes.Add(new ElementValue(t, v));
        }
        else
        {
            t = MissionElement.NumOutputFood;
            v = TryGetMissionElementVar(t);
            mes.Add(new ElementValue(t, v));

            t = MissionElement.EquipChance;
            v = TryGetMissionElementVar(t);
            mes.Add(new ElementValue(t, v));
        }

        return mes;
    }

    // 任务 评估
    protected override void MissionAssessment()
    {
        // 计算 安全度
        base.MissionAssessment();
        // 计算装备产出概率
        UpdateMissinAssessment(MissionElement.EquipChance, CalculateGainEquipChance());
        // 计算食物产出数量
        int foodNum = CalculateGainFoodCount();
        if(ScienceManager.TECH_FOOD_PRESERVATION)
        {
            // Food preservation adds 20%, floored. It is applied after CalculateGainFoodCount's
            // stock limit, so the stored figure can exceed the square's food.
            foodNum = Mathf.FloorToInt(1.2f * foodNum);
        }
        UpdateMissinAssessment(MissionElement.NumOutputFood, foodNum);
    }

    // 计算 装备产出概率
    public int CalculateGainEquipChance()
    {
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
        {
            return 0;
        }

        float resultEq = 0;
        foreach (var player in m_Executors)
        {
            resultEq += 2.5f +  player.GetScavengerToValue();
        }
        resultEq += 5 * m_Square.m_iNumEquip;
        return (int)resultEq;
    }

    // 食物产出数量
    public int CalculateGainFoodCount()
    {
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
        {
            return 0;
        }

        // 最少保持2个食物
        int countNeedLeft = 2;
        if (m_Square.m_iNumFoods < countNeedLeft)
        {
            // A square holding fewer than 2 food still yields the minimum of 2.
            return countNeedLeft;
        }
        // 计算食物
        countNeedLeft = 0;
        foreach (var player in m_Executors)
        {
            countNeedLeft = 3 + countNeedLeft;
            countNeedLeft += player.GetScavengerToValue() / 2;
        }

        if(countNeedLeft > m_Square.m_iNumFoods || m_Square.m_iNumFoods - countNeedLeft < 3)
        {
            countNeedLeft = m_Square.m_iNumFoods;
        }

        return countNeedLeft;
    }

    protected override void OnMissionCalculate()
    {
        base.OnMissionCalculate();
        Equip eqData = null;
        bool isOpenAirport = false;
        if (m_isSuccess)
        {
            // 先计算剩余食物
            int foodNum = m_MissionElements[MissionElement.NumOutputFood];
            // Reads the stored food figure directly. The square's stock floors at zero while the
            // full figure is credited.
            m_Square.m_iNumFoods = Math.Max(m_Square.m_iNumFoods - foodNum, 0);
            if (foodNum > 0)
            {
                GameData.UpdateFood(foodNum);
                m_ResultData.UpdateAttriItem(AttriType.Food, foodNum);
            }
            // 获取欢笑值
            if(UnityEngine.Random.Range(0, 100) >= 85)
            {
                m_ResultData.UpdateAttriItem(AttriType.Happiness, 5);
                GameData.UpdateHappiness(5);
            }

            // 判断是否获取飞机燃油
            if(AirportPlotMger.Instance.TryGetActionState(AirportPlotMger.AirportAction.HaveAirPort)
                && !AirportPlotMger.Instance.TryGetActionState(AirportPlotMger.AirportAction.GotFuel))
            {
                // While the airport is known and its fuel not yet found, shop-type squares have a
                // 40% chance to yield the fuel. That outcome replaces the equipment roll and the
                // normal branch selection.
                if(m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_Shop ||
                    m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_DefenceShop ||
                    m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_DefenceWalmart)
                {
                    if(UnityEngine.Random.Range(0, 100) < 40)
                    {
                        isOpenAirport = true;
                        _BranchID = 20;
                        AirportPlotMger.Instance.UpdateActionState(AirportPlotMger.AirportAction.GotFuel, true);
                    }

                }
            }

            // Equipment needs both the chance roll and at least one item left in the square, and
            // it consumes one item.
            if (UnityEngine.Random.Range(0, 100) <= TryGetMissionElementVar(MissionElement.EquipChance) && !isOpenAirport)
            {
                if(m_Square.m_iNumEquip > 0)
                {
                    eqData = GameManager.GetEquipManager().CreateRandomEquip(true);
                    GameManager.GetEquipManager().AddEquip(eqData);
                    m_ResultData.m_GotEquips.Add(eqData);
                    m_Square.m_iNumEquip--;
                }
            }
            // 更新经验
            for (int i = 0; i < m_Executors.Count; i++)
            {
                m_Executors[i].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Scavenger, 5);
            }
        }

        if (isOpenAirport)
        {
            // Leaving here keeps branch 20 for the fuel find, because the selection below would
            // otherwise overwrite it.
            return;
        }

        if (!m_isSuccess)
        {
            _BranchID = m_ResultData.m_DeathPlayers.Count > 0 ? 40 : 41;
        }
        else 
        {
            if(!Tools.IsListNullOrEmpty(m_ResultData.m_DeathPlayers))
            {
                _BranchID = 1;
            }
            else if (!Tools.IsListNullOrEmpty(m_ResultData.m_InjuredPlayers))
            {
                _BranchID = 2;
            }
            else if (eqData != null && eqData.m_TemplateData.cost == 0)
            {
                _BranchID = 3;
            }
            else if (eqData != null && m_ResultData.TryGetAttriValue(AttriType.Food) > 10)
            {
                _BranchID = 4;
            }
            else if (m_ResultData.TryGetAttriValue(AttriType.Happiness) > 0)
            {
                _BranchID = 10;
            }
            else if(eqData != null)
            {
                _BranchID = 5;
            }
            else if (m_ResultData.TryGetAttriValue(AttriType.Food) == 2)
            {
                _BranchID = 6;
            }
            else if(m_Square.m_iNumFoods > 0)
            {
                _BranchID = 7;
            }
            else if(m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm)
            {
                _BranchID = 8;
            }
            else
            {
                _BranchID = 9;
            }
        }
    }
}
#endregion

#region 侦查 区域
/// <summary>
/// Scouts an unscouted square with a single executor and reports what was found.
/// </summary>
[Serializable]
public class MissionAwayScout : MissionAway
{
    public MissionAwayScout() : base(MissionType.MissionType_Scout, MissionAttri.None)
    {
        m_iNeedDays = 1;
        // Scouting is limited to one executor regardless of the count the base constructor set.
        m_MaxExecutorCount = 1;
    }

    public override bool CanExecute()
    {
        if (!base.CanExecute()) return false;

        if (m_Square.m_state != MapSquare.MapSquareState.MapSquareState_NoSpy)
        {
            m_executeDeniedReason = m_MissionTemplate.dissatisfyDoc;
            return false;
        }

        m_executeDeniedReason = m_MissionTemplate.executeDoc;
        return true;
    }

    protected override void OnMissionCalculate()
    {
        // This override does not call the base, so scouting reveals the square without any danger
        // or casualty roll.
        if (m_Square.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy)
        {
            m_Square.m_state = MapSquare.MapSquareState.MapSquareState_Spy;
            MapPositionEventDispatch(EventId.Detected);
        }
        
        _BranchID = -1;
        // Town halls, airports and large graveyards have fixed branches. -1 marks that no special
        // case applied, including a graveyard that is 1 by 1.
        switch (m_Square.m_SquareType)
        {
            case MapSquare.MapSquareType.MapSquareType_TownHall:
                _BranchID = 5;
                break;
            case MapSquare.MapSquareType.MapSquareType_AirPort:
                _BranchID = 6;
                break;
            case MapSquare.MapSquareType.MapSquareType_GraveYard:
                if(m_Square.m_iSizeMultiplier.x > 1 || m_Square.m_iSizeMultiplier.y > 1)
                {
                    _BranchID = 7;
                }
                break;
        }

        if(_BranchID == -1)
        {
            // Survivors take precedence over food. Food above 15 splits into farm, shop and other
            // branches, and anything else uses branch 4.
            if (m_Square.m_iNumSurvivor > 0)
            {
                _BranchID = 0;
            }
            else if (m_Square.m_iNumFoods > 15)
            {
                if (m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm)
                {
                    _BranchID = 1;
                }
                else if (m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_Shop)
                {
                    _BranchID = 2;
                }
                else
                {
                    _BranchID = 3;
                }
            }
            else
            {
                _BranchID = 4;
            }
        }
    }
}
#endregion
