/*
 * Holds one map cell's counts of zombies, survivors, food and equipment, its scouting state and
 * its expansion template, and builds the missions that can be started there. GetBuildMenuItems
 * offers a fixed set of field missions when m_state is not Have. Otherwise it expands the template
 * menu into concrete missions and appends plot missions tied to the cell type. m_currentMission
 * and IsZombiesGroup are shared with BaseMission: a mission links itself on begin and unlinks when
 * over, and raising the zombie group flag passes the linked mission to the game manager. The level
 * methods turn counts into tiers with display text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Map cell state. m_iSizeMultiplier is NonSerialized; MapSquareManager sets it again from the
/// template when a save is loaded.
/// </summary>
[System.Serializable]
public class MapSquare
{
    public enum MapSquareType
    {
		MapSquareType_Farm = 1,
		MapSquareType_School = 2,
		MapSquareType_Police = 3,
        MapSquareType_House = 4,
        MspSquareType_Church = 5,
        MapSquareType_Hospital = 6,
        MapSquareType_Research = 7,
        MapSquareType_Apartment = 8,
        MapSquareType_GraveYard = 9,
        MapSquareType_TownHall = 10,
        MapSquareType_AirPort = 11,
        MapSquareType_Subway = 12,
        MapSquareType_WasteLand = 13,
        MapSquareType_Museum = 14,
        MapSquareType_Ruins = 15,
        MapSquareType_Office = 16,
        MapSquareType_Other = 17,
        MapSquareType_Shop = 18,
        MapSquareType_Factory = 19,
        MapSquareType_Firestation = 20,
        MapSquareType_Bar = 21,
        MapSquareType_BrokenAirport = 22,
        MapSquareType_DefenceShop = 23,
        MapSquareType_DefenceWalmart = 24,
    }

    public enum MapSquareState
    {
        /// <summary>
        /// In GetBuildMenuItems, Have switches to the template menu and NoSpy hides Recruit from
        /// the field set.
        /// </summary>
        MapSquareState_NoSpy = 0,
        MapSquareState_Spy  = 1,
        MapSquareState_Have = 2,
    }


    public struct SquareElement
    {
        public int m_iNumZombies;
        public int m_iNumSurvivor;
        public int m_iNumFoods;
        public int m_iNumEquip;
    }

    public int m_iSquareID;
	public MapSquareType m_SquareType;

    /// <summary>
    /// MinusZombies keeps this at 0 or above, and ZombersNumLevel reads it for the risk tier.
    /// </summary>
    public int m_iNumZombies;
    public int m_iNumSurvivor;
    public int m_iNumFoods;
    public int m_iNumEquip;
    public int m_iDistanceFromFort;
    [System.NonSerialized]
    public Vector2Int m_iSizeMultiplier;

	//地块点位上是否有携带物资并且已经侦查的玩家所在
	public MapSquareState m_state;
    //地块被峙群
    bool m_isZombiesGroup;
    //当前执行的任务
    public BaseMission m_currentMission;
    // 该地块扩建信息
    public BuildItem m_TemplateData;

    /// <summary>
    /// 小僵尸群僵尸数
    /// </summary>
    public int m_iNumberZombiesGroup;

    // 清空僵尸的天数
    public int m_iClearZombiesDay = -3;

    public MapSquare()
    {
        // This goes through the property setter; with false it only stores the flag. The values
        // repeat the field initializers.
        IsZombiesGroup = false;
        m_currentMission = null;
        m_iNumberZombiesGroup = 0;
        m_iClearZombiesDay = -3;
    }

    public bool  IsZombiesGroup
    {
        get
        {
            return m_isZombiesGroup;
        }

        set
        {
            // Raising the flag while a mission is linked passes that mission to
            // TryMoveRunObjToNext before the flag is stored. The mission's Run then aborts with
            // branch 1, and CanExecute refuses new missions while the flag stays true. Clearing
            // the flag, or raising it with no mission linked, only stores it.
            if((value == true)
                &&(m_currentMission != null))
            {
                GameManager.GetGameManager().TryMoveRunObjToNext(m_currentMission);
            }

            m_isZombiesGroup = value;
        }
    }

    public int ZombersNumLevel(out string LevelDoc)
    {
        // The tiers are 0 zombies for tier 0, 1 to 10 for tier 1, 11 to 20 for tier 2 and above 20
        // for tier 3. For example, 15 zombies give tier 2 with the difficult text. A negative
        // count passes the 10-or-less test and lands in tier 1.
        if (m_iNumZombies == 0)
        {
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_SafeRisk);
            return 0;
        }
        else if(m_iNumZombies <= 10)
        {
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_TroubleRisk);
            return 1;
        }
        else if (m_iNumZombies <= 20)
        {
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_DifficultRisk);
            return 2;
        }
        else
        {
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_HopelessRisk);
            return 3;
        }
    }

    public int SurvivorNumLevel(out string LevelDoc)
    {
        // Zero or fewer survivors give tier 0, exactly one gives tier 1, and two or more give tier
        // 2.
        if (m_iNumSurvivor <= 0)
        {
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_NoSurvivor);
            return 0;
        }
        else if (m_iNumSurvivor == 1)
        {
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_BitSurvivor);
            return 1;
        }
        else
        {
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_LargeSurvivor);
            return 2;
        }
    }

    public int FoodOrEquipNumLevel(out string LevelDoc)
    {
        // Any food decides the tier: 1 to 10 gives tier 1 and above 10 gives tier 2. With no food,
        // equipment alone still gives tier 1 with the same small-food text, so food 0 and
        // equipment 3 give 1. Only no food and no equipment give 0.
        if(m_iNumFoods <= 0)
        {
            if(m_iNumEquip > 0)
            {
                LevelDoc = GameText.GetTextByType(GameText.Tag_Task_BitFood);
                return 1;
            }
            else
            {
                LevelDoc = GameText.GetTextByType(GameText.Tag_Task_NoFood);
                return 0;
            }
		}
		else if(m_iNumFoods <= 10)
		{
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_BitFood);
            return 1;
        }
		else
		{
            LevelDoc = GameText.GetTextByType(GameText.Tag_Task_LargeFood);
            return 2;
        }

    }

    public List<BaseMission> GetBuildMenuItems()
    {
        // Each call returns new mission objects. With no template data the list is empty. Only the
        // Have branch reaches the type-specific missions, because the field branch returns early.
        var ret = new List<BaseMission>();
        if (m_TemplateData == null)
        {
            return ret;
        }
        if (m_state != MapSquareState.MapSquareState_Have)
        {
            // The field set is offered in this order, and a type with no BuildMenuConfig entry is
            // skipped. Recruit also needs a cell that is not NoSpy and a nonzero survivor count.
            List<BaseMission.MissionType> ls = new List<BaseMission.MissionType>();
            ls.Add(BaseMission.MissionType.MissionType_Scout);
            ls.Add(BaseMission.MissionType.MissionType_Recruit);
            ls.Add(BaseMission.MissionType.MissionType_Scavenge);
            ls.Add(BaseMission.MissionType.MissionType_AwayClear);
            ls.Add(BaseMission.MissionType.MissionType_Fortify);
            foreach (var t in ls)
            {
                var templateData = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)t);
                if (templateData == null)
                {
                    continue;
                }
                if (t == BaseMission.MissionType.MissionType_Recruit)
                {
                    if (m_state == MapSquareState.MapSquareState_NoSpy
                        || m_iNumSurvivor == 0)
                    {
                        continue;
                    }
                }
                var mission = GameManager.GetMissionManager().CreateMission(this, t);
                mission.SetMissionTemplate(templateData);
                ret.Add(mission);
            }
            return ret;
        }

        // Each template menu id is looked up in BuildMenuConfig and unknown ids are skipped. The
        // found item's id picks how the entry is expanded.
        foreach (var t in m_TemplateData.menu)
        {
            var tempData = ConfigManager.Instance.BuildMenuConfig.GetItemById(t);
            if (tempData == null)
            {
                continue;
            }

            switch ((BaseMission.MissionType)(tempData.id))
            {
                case BaseMission.MissionType.MissionType_Build:
                    {
                        // There is one build mission per sub-build id. Its template id is 20000
                        // plus the sub id, and the same sub id cast to MapSquareType is the type
                        // the cell will be reformed to. Sub id 21 gives template 20021 and
                        // MapSquareType_Bar. A missing template is only logged, and the mission is
                        // still added with a null template.
                        for (int i = 0; i < m_TemplateData.subBuildId.Count; i++)
                        {
                            var mission = new MissionBuild();
                            mission.SetMapSquare(this);
                            var id = 20000 + m_TemplateData.subBuildId[i];
                            var missionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById(id);
                            if (missionTemplate == null)
                            {
                                GuiLog.Log("tempData is nil" + id);
                            }
                            mission.SetMissionTemplate(missionTemplate);
                            var changeTo = (MapSquareType)m_TemplateData.subBuildId[i];
                            mission.ReformSquareType(changeTo);
                            ret.Add(mission);
                        }
                        break;
                    }
                case BaseMission.MissionType.MissionType_Train:
                    {
                        // There is one training mission per player attribute value 1 through 5,
                        // using templates 30001 to 30005.
                        for (int i = 1; i <= 5; ++i)
                        {
                            var attr = (Player.PlayerAttribute)i;
                            var mission = new MissionTrain(attr);
                            mission.SetMapSquare(this);
                            var id = 30000 + i;
                            var missionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById(id);
                            if (missionTemplate == null)
                            {
                                GuiLog.Log("tempData is nil" + id);
                            }
                            mission.SetMissionTemplate(missionTemplate);
                            ret.Add(mission);
                        }
                        break;
                    }
                case BaseMission.MissionType.MissionType_Lab:
                    {
                        // There is one lab mission per entry from the science manager, using
                        // template 40000 plus the entry's int value. A null or empty list adds
                        // nothing.
                        var ls = GameManager.GetScienceManager().ExecutableMissionList();
                        if (Tools.IsListNullOrEmpty(ls))
                        {
                            break;
                        }
                        for (int i = 0; i < ls.Count; ++i)
                        {
                            MissionLab mission = new MissionLab(ls[i]);
                            mission.SetMapSquare(this);
                            var id = 40000 + (int)ls[i];
                            var missionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById(id);
                            if (missionTemplate == null)
                            {
                                GuiLog.Log("tempData is nil" + id);
                            }
                            mission.SetMissionTemplate(missionTemplate);
                            ret.Add(mission);
                        }
                        break;
                    }
                default:
                    // Any other menu type is built by the mission manager's factory from the menu
                    // id.
                    var mi = GameManager.GetMissionManager().CreateMission(this, (BaseMission.MissionType)t);
                    mi.SetMissionTemplate(tempData);
                    ret.Add(mi);
                    break;
            }
        }
        // Plot missions are appended after the menu missions. Each appears only while its plot
        // manager allows the action.
        switch (m_SquareType)
        {
            case MapSquareType.MapSquareType_BrokenAirport:
                if (AirportPlotMger.Instance.CanExeAction(AirportPlotMger.AirportAction.Rebuild))
                {
                    MissionRebuildAirport restorePlaneMission = new MissionRebuildAirport();
                    restorePlaneMission.SetMapSquare(this);
                    var restorePlaneMissionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_RebuildAirport);
                    restorePlaneMission.SetMissionTemplate(restorePlaneMissionTemplate);
                    ret.Add(restorePlaneMission);
                }
                break;
            case MapSquareType.MapSquareType_Research:
                if (MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.NotebookResearch))
                {
                    MissionNoteBookResearch noteBookResearchMission = new MissionNoteBookResearch();
                    noteBookResearchMission.SetMapSquare(this);
                    var noteBookResearchMissionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_NoteBookResarch);
                    noteBookResearchMission.SetMissionTemplate(noteBookResearchMissionTemplate);
                    ret.Add(noteBookResearchMission);
                }
                break;
            case MapSquareType.MapSquareType_Hospital:
                if (MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.VirusResearch))
                {
                    MissionVirusResearch virusResearchMission = new MissionVirusResearch();
                    virusResearchMission.SetMapSquare(this);
                    var virusResearchMissionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_VirusResearch);
                    virusResearchMission.SetMissionTemplate(virusResearchMissionTemplate);
                    ret.Add(virusResearchMission);
                }
                break;
            case MapSquareType.MapSquareType_GraveYard:
                // Only a cell larger than one unit on either axis qualifies. Scouting the nest is
                // tried first, and destroying it is offered only when scouting is not allowed, so
                // at most one of the two appears.
                if (m_iSizeMultiplier.y > 1 || m_iSizeMultiplier.x > 1)
                {
                    if (MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.ScoutMotherNest))
                    {
                        MissionScoutMotherNest scoutMotherNestMission = new MissionScoutMotherNest();
                        scoutMotherNestMission.SetMapSquare(this);
                        var scoutMotherNestMissionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_MotherNestScout);
                        scoutMotherNestMission.SetMissionTemplate(scoutMotherNestMissionTemplate);
                        ret.Add(scoutMotherNestMission);
                    }
                    else if (MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.DestroyMotherNest))
                    {
                        MissionDestroyMotherNest destroyMotherNestMission = new MissionDestroyMotherNest();
                        destroyMotherNestMission.SetMapSquare(this);
                        var destroyMotherNestMissionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_DestroyMotherNest);
                        destroyMotherNestMission.SetMissionTemplate(destroyMotherNestMissionTemplate);
                        ret.Add(destroyMotherNestMission);
                    }
                }
                break;
            case MapSquareType.MapSquareType_TownHall:
                if (OccupationMger.Instance.CanStartCreateConstituion)
                {
                    MissionConstitution constitutionMission = new MissionConstitution();
                    constitutionMission.SetMapSquare(this);
                    var constitutionMissionTemplate = ConfigManager.Instance.BuildMenuConfig.GetItemById((int)BaseMission.MissionType.MissionType_Constitution);
                    constitutionMission.SetMissionTemplate(constitutionMissionTemplate);
                    ret.Add(constitutionMission);
                }
                break;
        }
        return ret;
    }

    public void MinusZombies(int iMinusZombies)
    {
        // The count is subtracted and then clamped at 0, so 5 zombies minus 8 leave 0. A negative
        // argument adds zombies with no upper bound.
        m_iNumZombies = m_iNumZombies - iMinusZombies;

        if(m_iNumZombies < 0)
        {
            m_iNumZombies = 0;
        }
    }
}
