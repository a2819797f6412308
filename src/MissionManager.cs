/*
 * Keeps a serializable list of missions and the operations on it. CreateMission builds a mission
 * object for a type and binds it to a map square. AddMission and RemoveMission edit the list,
 * refusing duplicates and missing entries. HaveMission filters the list by type, and GetRuns hands
 * out a new list of the same entries as IRun. Save stores this manager itself into the save
 * object, while Init with no save data creates or empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MissionManager : IManager
{
    /// <summary>
    /// Set only by CallGroupStrike and cleared in GetRuns; no other code shown here reads it.
    /// </summary>
    public bool GroupStrike { get; private set; }
    public void CallGroupStrike()
    {
        GroupStrike = true;
    }
    public MissionManager()
    {

    }
    /// <summary>
    /// With null loadData the list is emptied, reusing the existing instance when there is one; a
    /// non-null save leaves the current list as it is.
    /// </summary>
    public void Init(Save loadData)
    {
        if (loadData == null)
        {
            if (m_listMission == null)
            {
                m_listMission = new List<BaseMission>();
            }
            else
            {
                m_listMission.Clear();
            }
        }
        else
        {

        } 
    }


    public void Save(Save tSave)
    {
        // Stores a reference to this manager, not a copy, so later changes to m_listMission are
        // seen through tSave.
        tSave.m_missionManager = this;
    }


    public BaseMission CreateMission(MapSquare mapSquare, BaseMission.MissionType missionType )
    {
        BaseMission result = null;
        // Each case maps one type to one class; only PostChurch passes its type to the
        // constructor. Any other type leaves result null.
        switch (missionType)
        {
            case BaseMission.MissionType.MissionType_AwayClear:
                result = new MissionAwayClear();
                break;
            case BaseMission.MissionType.MissionType_Scavenge:
                result = new MissionAwayScavenge();
                break;
            case BaseMission.MissionType.MissionType_Recruit:
                result = new MissionAwayRecruit();
                break;
            case BaseMission.MissionType.MissionType_Fortify:
                result = new MissionAwayFortify();
                break;
            case BaseMission.MissionType.MissionType_Scout:
                result = new MissionAwayScout(); 
                break;
            case BaseMission.MissionType.MissionType_PostFarm:
                result = new MissionPostFarm();
                break;
            case BaseMission.MissionType.MissionType_PostGuard:
                result = new MissionPostGuard();
                break;
            case BaseMission.MissionType.MissionType_PostBar:
                result = new MissionPostBar();
                break;
            case BaseMission.MissionType.MissionType_PostChurch:
                result = new MissionPostChurch(BaseMission.MissionType.MissionType_PostChurch);
                break;
            default:

                break;
        }
        // Unmapped types are logged and give null, so the mission is never bound to mapSquare in
        // that case.
        if (result == null)
        {
            GuiLog.Log("This mission is null, type is " + missionType);
            return null;
        }
        result.SetMapSquare(mapSquare);
        return result;
    }


    public bool AddMission(BaseMission mission)
    {
        if (m_listMission == null)
        {
            m_listMission = new List<BaseMission>();
        }
        // Contains compares with Equals, so adding the same instance twice returns false and
        // leaves the list unchanged.
        if (m_listMission.Contains(mission))
        {
            GuiLog.Log("警告：添加任务失败，列表中已经有这个任务了");
            return false;
        }
        m_listMission.Add(mission);
        return true;
    }


    // 移除任务
    public bool RemoveMission(BaseMission mission)
    {
        // A null or empty list fails early with its own log message, apart from the not-found case
        // below.
        if (Tools.IsListNullOrEmpty<BaseMission>(m_listMission))
        {
            GuiLog.Log("警告：任务列表为空，任务移除失败");
            return false;
        }
        if (m_listMission.Contains(mission))
        {
            m_listMission.Remove(mission);
            return true;
        }
        GuiLog.Log("警告：未能找到指定任务");
        return false;
    }

    public bool HaveMission(BaseMission.MissionType type, out List<BaseMission> missions)
    {
        // missions is never null on return: it stays empty when there is no list, otherwise it is
        // the FindAll result with null entries skipped.
        missions = new List<BaseMission>();
        if (Tools.IsListNullOrEmpty<BaseMission>(m_listMission))
        {
            return false;
        }
        missions = m_listMission.FindAll(m => { return m != null && type == m.m_Type; });
        return missions.Count > 0;
    }

    // 返回要跑的任务列表
    public List<IRun> GetRuns()
    {
        // The flag is only cleared here; the run list is built the same way whether or not it was
        // set.
        if (GroupStrike)
        {
            GroupStrike = false;
        }
        List<IRun> runs = new List<IRun>();
        // A new list is built, so callers can change it without touching m_listMission, though the
        // mission objects are shared.
        foreach (BaseMission mission in m_listMission)
        {
            // A null entry is added as null.
            runs.Add(mission);
        }
        return runs;
    }



    /// <summary>
    /// The initializer gives a list at construction; Init and AddMission also recreate it if it was
    /// set to null.
    /// </summary>
    public List<BaseMission> m_listMission = new List<BaseMission>();
}
