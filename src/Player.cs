/*
 * A survivor with five raw attribute point values, a state, at most one current mission and one
 * equip slot per Equip_Position. The attribute getters can add the stats of every worn equip, and
 * the ToValue methods turn points into levels by integer division by 10. Assigning and releasing a
 * mission moves the state between Idle and Execute. Injury or death takes the survivor off its
 * mission through RemoveExecutor. Equip changes are refused while the survivor is on a mission,
 * injured or dead.
 */
using System;
using UnityEngine;

/// <summary>
/// 幸存者。属性以点数保存，界面显示点数/10，GetXToValue 给出等级(点数/10)
/// </summary>
[Serializable]
public class Player
{
    public enum PlayerSex
    {
        PlayerSex_Male = 0,
        PlayerSex_Female,
    }

    public enum PlayerClass
    {
        PlayerClass_Police,
        PlayerClass_Worker,
        PlayerClass_Scientist,
        PlayerClass_Leader,
        PlayerClass_Explorer,
        PlayerClass_Free,
    }

    public enum PlayerState
    {
        PlayerState_Normal,
        PlayerState_Idle,       //空闲, 计入防御
        PlayerState_Execute,    //执行任务
        PlayerState_Injured,
        PlayerState_Death,
    }

    //数值即训练任务 30000 + value
    public enum PlayerAttribute
    {
        /// <summary>
        /// Starts at 1, so Leader through Scavenger are 1 to 5, which match training missions 30001
        /// to 30005.
        /// </summary>
        PlayerAttribute_Leader = 1,
        PlayerAttribute_Builder,
        PlayerAttribute_Attack,
        PlayerAttribute_Scientist,
        PlayerAttribute_Scavenger,
    }

    public int id;
    public string m_strName;
    public PlayerSex m_Sex;
    public PlayerClass m_Class;
    /// <summary>
    /// New players start Idle, the only state that AssignMission turns into Execute.
    /// </summary>
    public PlayerState m_State = PlayerState.PlayerState_Idle;

    public int m_iLeader;
    public int m_iBuilder;
    public int m_iAttack;
    public int m_iScientist;
    public int m_iScavenger;

    public BaseMission m_currentMission;

    //形象图片
    public string m_Hairmage;
    public string m_HeadImage;
    public string m_BodyImage;
    public string m_TrousersImage;
    public string m_SpectaclesImage;

    //按 Equip.Equip_Position 放置
    public Equip[] m_EquipList = new Equip[(int)Equip.Equip_Position.Equip_Position_Max];

    //随机形象, 按性别与职业
    public void RandomPlayerImage()
    {
        string sex = m_Sex == PlayerSex.PlayerSex_Male ? "Male" : "Female";
        // Integer Random.Range excludes its maximum, so hair, head and trousers each pick variant
        // 1, 2 or 3.
        m_Hairmage = sex + "_Hair_" + UnityEngine.Random.Range(1, 4);
        m_HeadImage = sex + "_Head_" + UnityEngine.Random.Range(1, 4);
        // The body follows the class; for example, a male PlayerClass_Police gets
        // Male_Body_Police.
        m_BodyImage = sex + "_Body_" + m_Class.ToString().Replace("PlayerClass_", "");
        m_TrousersImage = sex + "_Trousers_" + UnityEngine.Random.Range(1, 4);
        // Range(0, 3) gives 0, 1 or 2, so spectacles appear one time in three; otherwise the name
        // is empty.
        m_SpectaclesImage = UnityEngine.Random.Range(0, 3) == 0 ? sex + "_Spectacles_1" : string.Empty;
    }

    #region 属性
    public int GetLeader(bool withEquip)
    {
        // With withEquip set, this adds the matching stat of every worn equip; the other four
        // getters follow the same pattern.
        return m_iLeader + (withEquip ? EquipSum(PlayerAttribute.PlayerAttribute_Leader) : 0);
    }

    public int GetBuilder(bool withEquip)
    {
        return m_iBuilder + (withEquip ? EquipSum(PlayerAttribute.PlayerAttribute_Builder) : 0);
    }

    public int GetAttack(bool withEquip)
    {
        return m_iAttack + (withEquip ? EquipSum(PlayerAttribute.PlayerAttribute_Attack) : 0);
    }

    public int GetScientist(bool withEquip)
    {
        return m_iScientist + (withEquip ? EquipSum(PlayerAttribute.PlayerAttribute_Scientist) : 0);
    }

    public int GetScavenger(bool withEquip)
    {
        return m_iScavenger + (withEquip ? EquipSum(PlayerAttribute.PlayerAttribute_Scavenger) : 0);
    }

    int EquipSum(PlayerAttribute attr)
    {
        int sum = 0;
        // Empty slots are skipped, and an attribute outside the five cases adds nothing.
        foreach (Equip e in m_EquipList)
        {
            if (e == null) continue;
            switch (attr)
            {
                case PlayerAttribute.PlayerAttribute_Leader: sum += e.m_iLeader; break;
                case PlayerAttribute.PlayerAttribute_Builder: sum += e.m_iBuilder; break;
                case PlayerAttribute.PlayerAttribute_Attack: sum += e.m_iAttack; break;
                case PlayerAttribute.PlayerAttribute_Scientist: sum += e.m_iScientist; break;
                case PlayerAttribute.PlayerAttribute_Scavenger: sum += e.m_iScavenger; break;
            }
        }
        return sum;
    }

    //点数换算等级: 每10点一级
    public int GetAttributeToValue(int point)
    {
        // Negative points clamp to 0 and integer division rounds down: 47 points give level 4, and
        // -5 gives 0.
        return Mathf.Max(point, 0) / 10;
    }

    public int GetLeaderToValue() { return GetAttributeToValue(GetLeader(true)); }
    public int GetBuilderToValue() { return GetAttributeToValue(GetBuilder(true)); }
    public int GetAttackToValue() { return GetAttributeToValue(GetAttack(true)); }
    public int GetScavengerToValue() { return GetAttributeToValue(GetScavenger(true)); }

    //五项等级之和
    public int CalculateAttributeTotal(bool withEquip)
    {
        // Each attribute is floored before summing, so 19 and 19 give 1 + 1 = 2, not 3.
        return GetAttributeToValue(GetLeader(withEquip)) + GetAttributeToValue(GetBuilder(withEquip))
            + GetAttributeToValue(GetAttack(withEquip)) + GetAttributeToValue(GetScientist(withEquip))
            + GetAttributeToValue(GetScavenger(withEquip));
    }

    //外出任务时对僵尸的防御
    public int GetDefToZombies()
    {
        // Base 5 plus the attack level with equipment; for example, 47 attack points give 5 + 4 =
        // 9.
        return 5 + GetAttackToValue();
    }

    //留守时对僵尸的防御
    public int GetIdleDefToZombies()
    {
        return GetDefToZombies();
    }

    public void UpdateSkillValue(PlayerAttribute attr, int value)
    {
        // value is added as given, so a negative value lowers the points with no clamp here;
        // GetAttributeToValue later treats negatives as 0.
        switch (attr)
        {
            case PlayerAttribute.PlayerAttribute_Leader: m_iLeader += value; break;
            case PlayerAttribute.PlayerAttribute_Builder: m_iBuilder += value; break;
            case PlayerAttribute.PlayerAttribute_Attack: m_iAttack += value; break;
            case PlayerAttribute.PlayerAttribute_Scientist: m_iScientist += value; break;
            case PlayerAttribute.PlayerAttribute_Scavenger: m_iScavenger += value; break;
        }
    }
    #endregion

    #region 任务
    //已有任务时拒绝; 受伤者接受医院任务时仍是受伤状态
    public bool AssignMission(BaseMission mission)
    {
        // A survivor holds at most one mission, so a second assignment fails until ReleaseMission
        // clears the first.
        if (m_currentMission != null)
        {
            return false;
        }
        m_currentMission = mission;
        // Other states, such as Injured, stay as they are while the mission is held.
        if (m_State == PlayerState.PlayerState_Idle)
        {
            m_State = PlayerState.PlayerState_Execute;
        }
        return true;
    }

    //只解除任务引用, 不修改任务的执行者列表
    public void ReleaseMission()
    {
        m_currentMission = null;
        // Only Execute goes back to Idle, so an injured or dead survivor keeps its state after
        // release.
        if (m_State == PlayerState.PlayerState_Execute)
        {
            m_State = PlayerState.PlayerState_Idle;
        }
    }

    //死亡或受伤离开任务; 受伤者送医
    public void UpdatePlayerState(PlayerState state)
    {
        m_State = state;
        if (state != PlayerState.PlayerState_Death && state != PlayerState.PlayerState_Injured)
        {
            return;
        }
        if (m_currentMission != null)
        {
            // The new state is stored before RemoveExecutor runs, so the mission already sees the
            // survivor as dead or injured.
            m_currentMission.RemoveExecutor(this, false);
        }
        if (state == PlayerState.PlayerState_Injured)
        {
            // Only an injury, not a death, tries to add a hospital mission for this survivor.
            GameManager.GetMapSquareManager().TryAddInjuredMission(this);
        }
    }
    #endregion

    #region 装备
    //执行任务、受伤、死亡时不能换装备
    bool CanEditEquip
    {
        get
        {
            // Idle and Normal both allow editing, as long as no mission is held.
            return m_currentMission == null && m_State != PlayerState.PlayerState_Injured && m_State != PlayerState.PlayerState_Death;
        }
    }

    public Equip GetFirstEquip()
    {
        foreach (Equip e in m_EquipList)
        {
            if (e != null) return e;
        }
        return null;
    }

    //穿上装备; 同位置的旧装备卸下, 他人穿着的先从他人身上卸下
    public bool AddEquip(Equip equip)
    {
        if (equip == null || !CanEditEquip)
        {
            return false;
        }
        // An equip worn by another survivor must first be taken off through the equip manager, and
        // the add is refused if that fails. Re-adding an equip this survivor already owns skips
        // this step.
        if (equip.bIsUsed && equip.m_UserId != id && !GameManager.GetEquipManager().TryGetDownEquip(equip))
        {
            return false;
        }
        int pos = (int)equip.m_Equip_Position;
        Equip old = m_EquipList[pos];
        // The old item in the slot is removed with force, since CanEditEquip has already passed.
        // Re-adding the same item leaves it where it is.
        if (old != null && old != equip)
        {
            RemoveEquip(old, true);
        }
        m_EquipList[pos] = equip;
        equip.m_UserId = id;
        return true;
    }

    //force 为 true 时不检查角色状态
    public bool RemoveEquip(Equip equip, bool force = false)
    {
        if (equip == null || (!force && !CanEditEquip))
        {
            return false;
        }
        // The search matches by reference across all slots; an equip this survivor is not wearing
        // returns false, and its m_UserId is left as it was.
        int pos = Array.IndexOf(m_EquipList, equip);
        if (pos < 0)
        {
            return false;
        }
        m_EquipList[pos] = null;
        // -1 marks the equip as unused, since player ids start at 1.
        equip.m_UserId = -1;
        return true;
    }
    #endregion
}
