/*
 * Plain holder returned by AssignPersonContent.RequireAssignPersonData and read by the
 * AssignPerson page.
 */
using System.Collections.Generic;

namespace GameUI
{
    /// <summary>
    /// 派遣界面的数据：天数、评估、任务、可选的幸存者
    /// </summary>
    public class AssignPersonData
    {
        public int Day;
        public List<BaseMission.ElementValue> TaskAssess;
        public BaseMission CurrentMission;
        public List<Player> MissionPlayer;
    }
}
