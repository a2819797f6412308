/*
 * Persists a whole game as one object graph. Managers are stored as object references, and
 * BinaryFormatter writes the graph, including the managers' private fields, to one file per slot
 * under persistentDataPath/Save. SaveGame also builds a SaveInfo summary from the same object.
 * LoadAllSaveInfos reads that summary back for each slot by deserializing the full save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// 存档信息, 读档界面按槽位显示
/// </summary>
[Serializable]
public class SaveInfo
{
    public bool enable;
    public DateTime time;
    public int dayCount;
    public int survivorCount;
    public int foodCount;
    public int buildCount;
}

/// <summary>
/// 存档。各管理器整个存入, 以 BinaryFormatter 写到 persistentDataPath/Save/SaveN.dat
/// </summary>
[Serializable]
public class Save
{
    //存档槽位数, 存档读档界面显示每个槽位 (3 为自动存档)
    public const int SaveCount = 4;

    /// <summary>
    /// Plain record per equipment item, stored in m_listEquip.
    /// </summary>
    [Serializable]
    public class SaveEquipInfo
    {
        public int id;
        public int iUserId;
        public int templateId;
    }

    [Serializable]
    public class SaveGameData
    {
        public int day;
        public bool finalMission;
        public int iFoods;
        public int iAddFoods;
        public int iHappiness;
        public float fPlayerDefRatio;
        public int iMapSize;
        public int iGameDifficulty;
        public string strCityName;
        public int KillZombiesCount;
        public int ComplatedMissionCount;
        public int ZombiesGroupAtkCount;
        public int ZombiesRandomAtkCount;
    }

    public SaveGameData m_GameData = new SaveGameData();
    public MapSquareManager m_listMap;
    public MissionManager m_missionManager;
    public PlayerManager m_listPlayer;
    public ScienceManager m_scienceInfo;
    public List<SaveEquipInfo> m_listEquip = new List<SaveEquipInfo>();

    //僵尸
    public int m_iZombiesAtkDay;
    public int m_iZombiesGroupCount;
    public int m_iZombiesGroupSquare;
    //剧情
    public Dictionary<string, int> m_dicPlotLastDay = new Dictionary<string, int>();
    public List<Plot> m_listPlot = new List<Plot>();
    //机场、母巢、占领
    public bool[] m_AirportState;
    public bool m_bAirportNotice;
    public bool[] m_MotherNestState;
    public List<OccupationMger.OccupationType> m_listOccupation = new List<OccupationMger.OccupationType>();
    public bool m_bConstitution;

    public SaveInfo m_SaveInfo;

    /// <summary>
    /// Resets game data, equipment, plot records, the occupation list and the slot summary. Manager
    /// references, zombie counters, the airport and nest arrays and the two booleans keep their
    /// values.
    /// </summary>
    public void Clear()
    {
        m_GameData = new SaveGameData();
        m_listEquip.Clear();
        m_dicPlotLastDay.Clear();
        m_listPlot.Clear();
        m_listOccupation.Clear();
        m_SaveInfo = null;
    }

    static string GetSavePath(int index)
    {
        return Application.persistentDataPath + "/Save/Save" + index + ".dat";
    }

    //没有存档时返回 null
    public static Save LoadGame(int index)
    {
        string path = GetSavePath(index);
        // A missing file gives null. An existing file whose content cannot be deserialized, or is
        // not a Save, throws from Deserialize or from the cast.
        if (!File.Exists(path))
        {
            return null;
        }
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Open(path, FileMode.Open))
        {
            return (Save)bf.Deserialize(file);
        }
    }

    public static void SaveGame(Save save, int index)
    {
        // m_GameData, m_listPlayer and m_listMap must already be filled, because the summary reads
        // them; a null m_listPlayer or m_listMap throws here, before anything is written.
        save.m_SaveInfo = new SaveInfo();
        save.m_SaveInfo.enable = true;
        save.m_SaveInfo.time = DateTime.Now;
        save.m_SaveInfo.dayCount = save.m_GameData.day;
        save.m_SaveInfo.survivorCount = save.m_listPlayer.GetNumberLive();
        save.m_SaveInfo.foodCount = save.m_GameData.iFoods;
        save.m_SaveInfo.buildCount = save.m_listMap.m_listHaveSquare.Count;

        string path = GetSavePath(index);
        // Creates the Save folder on first use and does nothing if it already exists; File.Create
        // then replaces any earlier save in the slot.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(path))
        {
            bf.Serialize(file, save);
        }
    }

    //每个槽位一项, 空槽 enable 为 false
    public static SaveInfo[] LoadAllSaveInfos()
    {
        SaveInfo[] infos = new SaveInfo[SaveCount];
        for (int i = 0; i < SaveCount; i++)
        {
            // Each slot is fully loaded just to read its summary; empty slots and saves without a
            // summary get a new SaveInfo whose enable is false.
            Save save = LoadGame(i);
            infos[i] = (save != null && save.m_SaveInfo != null) ? save.m_SaveInfo : new SaveInfo();
        }
        return infos;
    }
}
