/*
 * Defines the result sheet shown after a mission, a plot event or a zombie attack. It holds the
 * kind, the title and text, values keyed by AttriType, and lists of the people, equipment and map
 * squares gained or lost. The constructor creates every collection empty, so callers can add to
 * them without null checks. The confirm callback is excluded from serialisation, so a deserialised
 * sheet has no callback until one is set.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 结果单的种类
/// </summary>
public enum ShowType
{
    Mission,
    Plot,
    ZombiesAttack,
}

/// <summary>
/// 结果单上显示的数值项
/// </summary>
public enum AttriType
{
    Attack,
    Building,
    BuildingCap,
    Death,
    Defense,
    Equip,
    Food,
    Happiness,
    Injured,
    Population,
    Tech,
    Zombies,
    ZombiesKilled,
}

/// <summary>
/// 任务、剧情、僵尸袭击的结果单，由结果界面显示，确认后调用 m_YesOrNoBackCall
/// </summary>
[Serializable]
public class FormData
{
    public delegate void FormBackCall(bool yesOrNo);

    [NonSerialized]
    public FormBackCall m_YesOrNoBackCall;

    public ShowType m_ShowType;
    public string m_Title = string.Empty;
    //多行文本以'#'分隔
    public string ShowText = string.Empty;
    public string m_ShowPlayerName = string.Empty;
    //是否需要玩家选择 是/否
    public bool NeedChoose;
    //结果图片 -1 没有, 0..5
    public int m_ShowImgID = -1;
    //僵尸袭击结果 0 守住
    public int ZombieAttackSuccess;

    public Dictionary<AttriType, int> m_AttriTable;
    public List<Player> m_DeathPlayers;
    public List<Player> m_InjuredPlayers;
    public List<Player> m_RecruitPlayers;
    public List<Equip> m_GotEquips;
    public List<Equip> m_LostEquips;
    public List<MapSquare> m_Square;
    public List<MapSquare> m_Lossquare;

    public FormData(ShowType type)
    {
        m_ShowType = type;
        m_AttriTable = new Dictionary<AttriType, int>();
        m_DeathPlayers = new List<Player>();
        m_InjuredPlayers = new List<Player>();
        m_RecruitPlayers = new List<Player>();
        m_GotEquips = new List<Equip>();
        m_LostEquips = new List<Equip>();
        m_Square = new List<MapSquare>();
        m_Lossquare = new List<MapSquare>();
    }

    public void UpdateAttriItem(AttriType type, int value)
    {
        // The indexer overwrites, so updating the same type twice keeps only the last value; it
        // doesn't add them.
        m_AttriTable[type] = value;
    }

    //没有该项时为0
    public int TryGetAttriValue(AttriType type)
    {
        int value;
        m_AttriTable.TryGetValue(type, out value);
        return value;
    }

    public void FillShowText(ShowTextItem textData, MapSquare square)
    {
        // Title and text come straight from the branch row; ShowText may hold several lines split
        // on '#'.
        m_Title = textData.title;
        ShowText = textData.content;
        //区域上执行任务的人的名字
        if (square != null && square.m_currentMission != null && square.m_currentMission.m_Executors != null)
        {
            // Names are joined with single spaces; for example, executors named A and B give "A
            // B".
            m_ShowPlayerName = string.Join(" ", square.m_currentMission.m_Executors.ConvertAll(p => p.m_strName));
        }
    }
}
