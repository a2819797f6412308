/*
 * Runs a farm post that adds to the global daily food output while it is staffed. m_iOutput
 * records how much this mission currently contributes. Each reassessment applies only the
 * difference to the global total, and cancel or finish subtracts the whole amount, so the total
 * never counts the farm twice. Output is 0 with no executors, 2 with the pesticides tech, and 1
 * otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class MissionPostFarm : MissionPost
{
    public MissionPostFarm()
        : base(MissionType.MissionType_PostFarm, MissionAttri.Scavenger)
    {
        m_iNeedDays = -1;
        m_iOutput = 0;
        UpdateMissinAssessment(MissionElement.NumOutputFood, 0);
    }

    public override List<ElementValue> GetMissionAssessment()
    {
        List<ElementValue> elements = base.GetMissionAssessment();

        MissionElement element = MissionElement.NumOutputFood;
        int v = TryGetMissionElementVar(element);
        elements.Add(new ElementValue(element, v));

        return elements;
    }


    protected override void MissionAssessment()
    {
        // 0 without executors, 2 if the pesticides tech is set, otherwise 1.
        int value = Tools.IsListNullOrEmpty(m_Executors) ? 0 : (ScienceManager.TECH_FOOD_PESTICIDES) ? 2 : 1;

        // Only the change is applied. If the output was 1 and pesticides now give 2, the offset is
        // +1 and the global total rises by one.
        int offset = value - m_iOutput;
        GameData.UpdateDailyFoodOutPut(offset);
        m_iOutput = value;
        GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo);
        UpdateMissinAssessment(MissionElement.NumOutputFood, value);
    }
    /// <summary>
    /// Each player in the edit list is toggled. A player not yet executing is assigned and added,
    /// and one already executing is released and removed.
    /// </summary>
    public override void ExecutorEditCancel()
    {
        if (Tools.IsListNullOrEmpty(m_EditExecutors))
        {
            return;
        }

        Player player = null;
        for (int i = 0; i < m_EditExecutors.Count; i++)
        {
            player = m_EditExecutors[i];
            if (!m_Executors.Contains(player))
            {

                if (player.AssignMission(this))
                {
                    m_Executors.Add(player);

                }
                else
                {
                    Tools.LogError("错误：编辑执行者接受任务失败");
                }
            }
            else
            {
                player.ReleaseMission();
                m_Executors.Remove(player);
            }

        }

        m_EditExecutors.Clear();
        // Reassessing after the edits makes the food output match the new executor count.
        MissionAssessment();
        
        GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo);
    }

    public override void MissionCancel(bool bCheck = true)
    {
        Tools.Log("提示：移除照顾农场的收益");
        // Takes this farm's whole contribution back out of the daily food total before the base
        // cancel runs.
        GameData.UpdateDailyFoodOutPut(-m_iOutput);
        m_iOutput = 0;
        UpdateMissinAssessment(MissionElement.NumOutputFood, 0);
        base.MissionCancel(bCheck);
    }

    protected override void OnMissionCalculate()
    {
        // Settlement acts only while the farm is producing. Reassessment picks up a pesticide
        // change, and the first executor gains 1 scavenger skill.
        if (m_iOutput > 0)
        {
            MissionAssessment();
            if (!Tools.IsListNullOrEmpty(m_Executors))
            {
                m_Executors[0].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Scavenger, 1);
            }
        }
    }

    /// <summary>
    /// Same removal as in cancel, so finishing also takes the farm's food off the daily total.
    /// </summary>
    public override void FinishMission()
    {
        Tools.Log("提示：移除照顾农场的收益");
        GameData.UpdateDailyFoodOutPut(-m_iOutput);
        m_iOutput = 0;
        UpdateMissinAssessment(MissionElement.NumOutputFood, 0);
        base.FinishMission();
    }
}
