/*
 * Runs a guard post whose executors can be edited, and it records the danger chance and the number
 * of nearby zombies as computed by the game manager. The constructor assesses right away, so both
 * values exist before anyone is assigned. Each settlement raises every executor's attack skill by
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MissionPostGuard : MissionPost
{
    public MissionPostGuard()
        : base(MissionType.MissionType_PostGuard, MissionAttri.Attack)
    {
        m_MaxExecutorCount = MaxExecutorCount;

        // Fills both elements at construction so that GetMissionAssessment can read them from the
        // start.
        MissionAssessment();
    }
    public override bool CanEditExecutor
    {
        get
        {
            return true;
        }
    }

    protected override void MissionAssessment()
    {

        // Both values come from game-wide calculations and do not depend on this mission's
        // executors.
        UpdateMissinAssessment(MissionElement.DangerChance, GameManager.GetGameManager().CalculateDanger());
        UpdateMissinAssessment(MissionElement.NumAroundZombies, GameManager.GetGameManager().CalculateAroundZombies());
    }

    public override List<ElementValue> GetMissionAssessment()
    {
        List<ElementValue> elements = base.GetMissionAssessment();

        MissionElement element = MissionElement.DangerChance;
        int v = TryGetMissionElementVar(element);
        elements.Add(new ElementValue(element, v));
        element = MissionElement.NumAroundZombies;
        v = TryGetMissionElementVar(element);
        elements.Add(new ElementValue(element, v));

        return elements;
    }

    /// <summary>
    /// Every listed executor gains 1 attack, whatever their state.
    /// </summary>
    protected override void OnMissionCalculate()
    {
        for (int i = 0; i < m_Executors.Count; i++)
        {
            m_Executors[i].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Attack, 1);
        }
    }
}
