/*
 * Runs a leader post whose executor adds happiness at intervals. The constructor sets an output of
 * 1 happiness and stores -1 as the day counter. Assessment sets the interval from the first
 * executor's leader value. Each settlement raises that executor's leader skill by 1 and counts the
 * interval down; at zero it adds the output to happiness and restarts the count.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MissionPostChurch : MissionPost
{
    public MissionPostChurch(MissionType type=MissionType.MissionType_PostChurch):base(type, MissionAttri.Leader) {
        m_iOutput = 1;
        UpdateMissinAssessment(MissionElement.NumAddHappinessDay, -1);
    }



    public override List<ElementValue> GetMissionAssessment()
    {
        // The base element list is extended with the happiness day counter.
        List<ElementValue> elements = base.GetMissionAssessment();

        MissionElement element = MissionElement.NumAddHappinessDay;
        int v = TryGetMissionElementVar(element);
        elements.Add(new ElementValue(element, v));

        return elements;
    }


    protected override void MissionAssessment()
    {

        UpdateMissinAssessment(MissionElement.NumAddHappinessDay, CalculateAddHappinessNeedDay());
    }

    /// <summary>
    /// Uses only the first executor. Returns -1 when the list is empty or that slot is null.
    /// </summary>
    int CalculateAddHappinessNeedDay()
    {
        if (Tools.IsListNullOrEmpty(m_Executors))
        {
            return -1;
        }

        if (m_Executors[0] != null)
        {
            int value = m_Executors[0].GetLeader(true);
            int rate = value / 10;
            // The leader value is integer-divided by 10. For example 5 gives rate 0 and 4 days, 25
            // gives 2 and 3 days, 75 gives 7 and 2 days, and 80 gives 8 and 1 day.
            int Days = (rate <= 0) ? 4 : (rate <= 3) ? 3 : (rate <= 7) ? 2 : 1;
            Days = Mathf.Max(Days, 1);
            return Days;
        }

        return -1;
    }

    protected override void OnMissionCalculate()
    {
        // The counter is read straight from the element map, so an entry for this element must
        // already exist.
        int curTime = m_MissionElements[MissionElement.NumAddHappinessDay];
        m_Executors[0].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Leader, 1);
        // Counts the interval down, for example 3, then 2, then 1. The settlement that would take
        // it to 0 pays happiness instead of storing 0.
        if (--curTime > 0)
        {
            m_MissionElements[MissionElement.NumAddHappinessDay] = curTime;
        }
        else
        {
            if (m_iOutput > 0)
            {
                GameData.UpdateHappiness(m_iOutput);
    
            }


            // Restarts the interval from the executor's current leader value, so leader gains
            // shorten later intervals.
            m_MissionElements[MissionElement.NumAddHappinessDay] = CalculateAddHappinessNeedDay();
        }
    }
}
