/*
 * Shows mission results in the settle view. On UIEventID_MissionEnd it copies the
 * MissionEndEvent's FormData into a reused TaskSettleData and passes it to TaskSettleView. This is
 * the same handling as RandomEventContent, for a different id and view.
 */
using GameUI;
using UnityEngine;

namespace UIContent
{
    public class TaskSettleContent : GameContent
    {
        #region Unit_Data

        private TaskSettleView _view = null;
        private TaskSettleData _taskSettleData = new TaskSettleData();
        #endregion

        public TaskSettleContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            // A direct cast, so a view of the wrong type throws when the view is set.
            _view = (TaskSettleView)view;
        }


        protected override void AddEventListener()
        {
            base.AddEventListener();
            AddEvent(UIEventID.UIEventID_MissionEnd, RequirTaskSettleData);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_MissionEnd);
        }
        #endregion

        #region Public_Go

        public void RequirTaskSettleData(IEvent evt)
        {
            // Logs the event name; a bare send delivers null, which throws here.
            Utils.DebugMessage(evt.ToSring());
            
            // The payload must be a MissionEndEvent; the cast result is used without a null check.
            var missionend = evt as MissionEndEvent;
            _taskSettleData.FormData = missionend.FormData;

            _view.SetTaskSettleData(_taskSettleData);
        }
        #endregion
    }
}
