/*
 * Acts as the logic layer behind the AssignPerson view. It gathers a mission's needed days, its
 * assessment, the mission itself and its assigned player into a single reused AssignPersonData
 * object.
 */
using GameUI;

namespace UIContent
{
    public class AssignPersonContent : GameContent
    {
        private AssignPerson _view;
        /// <summary>
        /// This one object is reused, so every call overwrites it and hands back the same
        /// reference.
        /// </summary>
        private AssignPersonData _assignPersonData = new AssignPersonData();

        public AssignPersonContent(UIBehaviour view) : base(view)
        {
        }

        protected override void AddEventListener()
        {
            base.AddEventListener();
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
        }

        protected override void GetView(UIBehaviour view)
        {
            _view = view as AssignPerson;
        }

        public AssignPersonData RequireAssignPersonData(BaseMission mission)
        {
            _assignPersonData.Day = mission.m_iNeedDays;
            _assignPersonData.TaskAssess = mission.GetMissionAssessment();
            _assignPersonData.CurrentMission = mission;
            // The player comes from the player manager's lookup for this mission.
            _assignPersonData.MissionPlayer = GameManager.GetPlayerManager().GetMissionPlayer(mission);
            return _assignPersonData;
        }

        /// <summary>
        /// RequireAssignPersonData must run first, since this reads CurrentMission from the object
        /// it fills.
        /// </summary>
        public void UpdateTaskAssess()
        {
            _assignPersonData.TaskAssess = _assignPersonData.CurrentMission.GetMissionAssessment();
             _assignPersonData.Day = _assignPersonData.CurrentMission.m_iNeedDays;
        }

    }
}
