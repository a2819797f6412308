/*
 * Tracks research per ScienceTech. Progress (clamped to 0..100) and a running flag are kept in
 * arrays indexed by the enum value, alongside tables of per-tech speed multipliers and daily caps.
 * The effects of finished techs live in static flags, which serialization skips. Save therefore
 * copies them into m_Flags, and Load writes them back once a deserialized instance is in hand.
 * With no save or no stored flags, Load clears progress and every flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 科技, 实验室任务模板 40000 + 值, 结果分支 = 值
/// </summary>
public enum ScienceTech
{
    Vitals = 1,
    Stealth,
    Antivenom,
    Preservation,
    Pesticides,
    Fertilizer,
    Signals,
    Radio,
    Electricity,
}

/// <summary>
/// 科技管理: 各科技进度(0..100)与研究中标记。科技效果为静态标记, 存档时复制到本对象
/// </summary>
[Serializable]
public class ScienceManager
{
    public static bool TECH_ZOMBIE_STEALTH;
    public static bool TECH_ZOMBIE_ANTIVENOM;
    public static bool TECH_ZOMBIE_VITALS;
    public static bool TECH_SIGNALS;
    public static bool TECH_FOOD_PRESERVATION;
    public static bool TECH_FOOD_PESTICIDES;
    public static bool TECH_FOOD_FERTILIZER;
    public static bool TECH_RADIO;
    public static bool TECH_ELECTRICITY;
    //高日照: 下一次随机袭击取消
    public static bool BrightSunshine;
    //凝固汽油弹
    public static bool NapalmBomb;

    /// <summary>
    /// Enum values run from 1 to 9, so index 0 of every array is unused, and the tables keep 0
    /// there.
    /// </summary>
    const int TechCount = 10;
    int[] m_Progress = new int[TechCount];
    bool[] m_Excuting = new bool[TechCount];
    //存档时静态标记的副本, 顺序同 Load/Save
    bool[] m_Flags;

    //各科技进度倍率与每日最大进度
    static readonly float[] m_LevelMultiplier = { 0f, 1f, 1f, 0.8f, 1.2f, 1.2f, 1f, 1f, 0.8f, 0.6f };
    /// <summary>
    /// Example: Electricity (9) reads multiplier 0.6 and daily cap 15.
    /// </summary>
    static readonly int[] m_MaxPercent = { 0, 25, 25, 20, 30, 30, 25, 25, 20, 15 };

    //null 或存档中没有科技 (新建的本对象): 清空所有科技
    public void Load(Save loadData)
    {
        if (loadData == null || m_Flags == null)
        {
            m_Progress = new int[TechCount];
            m_Excuting = new bool[TechCount];
            // Eleven entries: the nine tech flags plus BrightSunshine and NapalmBomb, in the order
            // used by Save and SetFlags.
            SetFlags(new bool[11]);
            return;
        }
        SetFlags(m_Flags);
    }

    public void Save(Save tSave)
    {
        // The order must match SetFlags index for index; adding a flag means changing both methods
        // and the array size in Load.
        m_Flags = new bool[] { TECH_ZOMBIE_STEALTH, TECH_ZOMBIE_ANTIVENOM, TECH_ZOMBIE_VITALS, TECH_SIGNALS,
            TECH_FOOD_PRESERVATION, TECH_FOOD_PESTICIDES, TECH_FOOD_FERTILIZER, TECH_RADIO, TECH_ELECTRICITY,
            BrightSunshine, NapalmBomb };
    }

    void SetFlags(bool[] f)
    {
        TECH_ZOMBIE_STEALTH = f[0];
        TECH_ZOMBIE_ANTIVENOM = f[1];
        TECH_ZOMBIE_VITALS = f[2];
        TECH_SIGNALS = f[3];
        TECH_FOOD_PRESERVATION = f[4];
        TECH_FOOD_PESTICIDES = f[5];
        TECH_FOOD_FERTILIZER = f[6];
        TECH_RADIO = f[7];
        TECH_ELECTRICITY = f[8];
        BrightSunshine = f[9];
        NapalmBomb = f[10];
    }

    //尚未完成的科技
    public List<ScienceTech> ExecutableMissionList()
    {
        List<ScienceTech> list = new List<ScienceTech>();
        // Lists every unfinished tech, including ones another lab is already running;
        // MissionExecutable adds that check.
        foreach (ScienceTech tech in Enum.GetValues(typeof(ScienceTech)))
        {
            if (GetProgress(tech) < 100)
            {
                list.Add(tech);
            }
        }
        return list;
    }

    //未完成且没有其他实验室在研究
    public bool MissionExecutable(ScienceTech tech)
    {
        return GetProgress(tech) < 100 && !m_Excuting[(int)tech];
    }

    public float MissionTechLevelMultiplier(ScienceTech tech)
    {
        return m_LevelMultiplier[(int)tech];
    }

    public int MissionTechLevelMaxPercent(ScienceTech tech)
    {
        return m_MaxPercent[(int)tech];
    }

    public int GetProgress(ScienceTech tech)
    {
        return m_Progress[(int)tech];
    }

    public void SetProgress(ScienceTech tech, int progress)
    {
        // Example: 120 is stored as 100 and -5 as 0, so GetProgress >= 100 serves as the finished
        // test.
        m_Progress[(int)tech] = Mathf.Clamp(progress, 0, 100);
    }

    public void Excute(ScienceTech tech, bool running)
    {
        m_Excuting[(int)tech] = running;
    }
}
