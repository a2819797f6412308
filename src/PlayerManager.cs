/*
 * Owns the survivor list, hands out ids, and is stored whole in the Save. On a new game,
 * InitPlayer adds the lead, equips the selected item and fills up with random survivors. On load
 * it only swaps each worn equip for the equip manager's instance with the same id, so the equip
 * manager has to be loaded first. The query methods filter the list by state or by mission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 幸存者管理, 整个对象存入 Save.m_listPlayer
/// </summary>
[Serializable]
public class PlayerManager
{
    public List<Player> m_listPlayer = new List<Player>();
    //已分配的最大 id, id 从 1 开始 (装备以使用者 id <= 0 表示无人使用)
    int m_iMaxId;

    /// <summary>
    /// 新游戏: 领袖、选择的装备, 其余幸存者补足到起始住房数; 读档: 重新关联装备
    /// </summary>
    public void InitPlayer(Save loadData)
    {
        if (loadData != null)
        {
            // 存档中角色身上的装备与装备管理器中重建的装备按 id 对应
            foreach (Player p in m_listPlayer)
            {
                for (int i = 0; i < p.m_EquipList.Length; i++)
                {
                    if (p.m_EquipList[i] != null)
                    {
                        // Swaps the stored equip for the equip manager's object with the same id,
                        // so the player and the manager share one instance.
                        p.m_EquipList[i] = GameManager.GetEquipManager().GetEquipById(p.m_EquipList[i].id);
                    }
                }
            }
            // Returning here keeps the loaded list; the new-game setup below runs only when there
            // is no save.
            return;
        }

        m_listPlayer = new List<Player>();
        m_iMaxId = 0;
        Player lead = CreateGameManager.m_LeadPlayer;
        // The lead is added first and so gets id 1.
        AddPlayer(lead);
        if (CreateGameManager.selectedEquip != null)
        {
            Equip equip = GameManager.GetEquipManager().CreateEquipByTemplateID(CreateGameManager.selectedEquip.m_TemplateData.id);
            GameManager.GetEquipManager().AddEquip(equip);
            // The equip is registered with the equip manager before the lead puts it on.
            lead.AddEquip(equip);
        }
        // Starting at 1 counts the lead: with StartingHouse 5, four random survivors are added,
        // five in all.
        for (int i = 1; i < GameData.StartingHouse; i++)
        {
            AddPlayer(CreatePlayer(-1));
        }
    }

    public void Save(Save tSave)
    {
        tSave.m_listPlayer = this;
    }

    /// <summary>
    /// 创建一个幸存者(未加入列表)。playerClass 为 PlayerClass 的值, -1 随机
    /// </summary>
    public Player CreatePlayer(int playerClass)
    {
        Player player = new Player();
        // Range(0, 2) gives 0 or 1 for the sex, and Range(0, 6) below covers all six classes, Free
        // included.
        player.m_Sex = (Player.PlayerSex)UnityEngine.Random.Range(0, 2);
        player.m_Class = playerClass < 0 ? (Player.PlayerClass)UnityEngine.Random.Range(0, 6) : (Player.PlayerClass)playerClass;
        player.m_strName = ConfigManager.Instance.GetRandomName(player.m_Sex == Player.PlayerSex.PlayerSex_Male);
        // Each attribute starts at 10 to 59 points, which is level 1 to 5.
        player.m_iLeader = UnityEngine.Random.Range(10, 60);
        player.m_iBuilder = UnityEngine.Random.Range(10, 60);
        player.m_iAttack = UnityEngine.Random.Range(10, 60);
        player.m_iScientist = UnityEngine.Random.Range(10, 60);
        player.m_iScavenger = UnityEngine.Random.Range(10, 60);
        // 职业专长 +30
        switch (player.m_Class)
        {
            case Player.PlayerClass.PlayerClass_Police: player.m_iAttack += 30; break;
            case Player.PlayerClass.PlayerClass_Worker: player.m_iBuilder += 30; break;
            case Player.PlayerClass.PlayerClass_Scientist: player.m_iScientist += 30; break;
            case Player.PlayerClass.PlayerClass_Leader: player.m_iLeader += 30; break;
            case Player.PlayerClass.PlayerClass_Explorer: player.m_iScavenger += 30; break;
        }
        player.RandomPlayerImage();
        return player;
    }

    public void AddPlayer(Player player)
    {
        // Null and already-listed players are ignored, so adding a player twice does not overwrite
        // its id.
        if (player == null || m_listPlayer.Contains(player))
        {
            return;
        }
        player.id = ++m_iMaxId;
        m_listPlayer.Add(player);
    }

    public Player GetPlayerById(int id)
    {
        // Find returns null when no player has this id.
        return m_listPlayer.Find(p => p.id == id);
    }

    public int GetNumberLive()
    {
        // Injured survivors count as alive.
        return m_listPlayer.FindAll(p => p.m_State != Player.PlayerState.PlayerState_Death).Count;
    }

    public List<Player> GetIdlePlayer()
    {
        return m_listPlayer.FindAll(p => p.m_State == Player.PlayerState.PlayerState_Idle);
    }

    //活着且未受伤
    public List<Player> GetHealthPlayers()
    {
        return m_listPlayer.FindAll(p => p.m_State != Player.PlayerState.PlayerState_Death && p.m_State != Player.PlayerState.PlayerState_Injured);
    }

    public List<Player> GetInjuredPlayer()
    {
        return m_listPlayer.FindAll(p => p.m_State == Player.PlayerState.PlayerState_Injured);
    }

    //可安排到该任务的幸存者: 该任务的执行者与空闲者
    public List<Player> GetMissionPlayer(BaseMission mission)
    {
        // Players already on this mission are included whatever their state, along with every Idle
        // player. Players executing other missions, and injured players not on this mission, are
        // left out.
        return m_listPlayer.FindAll(p => p.m_currentMission == mission || p.m_State == Player.PlayerState.PlayerState_Idle);
    }
}
