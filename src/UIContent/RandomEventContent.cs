/*
 * Shows the outcome of a plot event in RandomEventView. It listens for UIEventID_PlotEnd, expects
 * a MissionEndEvent payload, copies its FormData into a reused TaskSettleData and passes that to
 * the view.
 */
using GameUI;

namespace UIContent
{
    public class RandomEventContent : GameContent
    {
        #region Unit_Data

        private RandomEventView _view = null;
        private TaskSettleData _taskSettleData = new TaskSettleData();
        #endregion

        public RandomEventContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            _view = (RandomEventView)view;
        }


        protected override void AddEventListener()
        {
            base.AddEventListener();
            // The handler is public but is registered here as the listener for PlotEnd.
            AddEvent(UIEventID.UIEventID_PlotEnd, RequirRandomEventData);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_PlotEnd);
        }
        #endregion

        #region Public_Go

        public void RequirRandomEventData(IEvent evt)
        {
            // A bare send delivers a null event, which throws here before the cast is reached.
            Utils.DebugMessage(evt.ToSring());
            // The PlotEnd payload is expected to be a MissionEndEvent; the cast result is used
            // without a null check.
            var missionend = evt as MissionEndEvent;
            _taskSettleData.FormData = missionend.FormData;

            _view.SetTaskSettleData(_taskSettleData);
        }
        #endregion

    }
}
