/*
 * Runs a two-day training mission for up to three players. At settlement each executor that is not
 * null, injured or dead gains 15 in the chosen attribute. The attribute's enum value is then
 * stored as the outcome branch.
 */
using UnityEngine;

[System.Serializable]
public class MissionTrain : BaseMission
{
    public Player.PlayerAttribute TrainType { get; private set; }

    public MissionTrain(Player.PlayerAttribute type)
        : base(MissionType.MissionType_Train, MissionAttri.None, MaxExecutorCount)
    {
        TrainType = Player.PlayerAttribute.PlayerAttribute_Leader;
        m_iNeedDays = 2;
        m_MaxExecutorCount= 3;
        TrainType = type;
    }

    protected override void MissionAssessment()
    {
    }



    protected override void OnMissionCalculate()
    {
        int value = 15;
        for (int i = 0; i < m_Executors.Count; i++)
        {
            // Null, injured and dead executors are skipped, so they get no skill gain.
            if (m_Executors[i] == null||m_Executors[i].m_State == Player.PlayerState.PlayerState_Injured ||m_Executors[i].m_State == Player.PlayerState.PlayerState_Death)
            {
              continue;
            }
                      
            m_Executors[i].UpdateSkillValue(TrainType , value);
        }

        // The branch id is the trained attribute's numeric enum value.
        _BranchID = (int)TrainType;

    }
}
