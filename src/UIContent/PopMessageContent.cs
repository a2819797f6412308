/*
 * Shows a pop-up message each time a PopMessageEvent arrives, passing its text and duration on to
 * PopMessageView.
 */
using GameUI;
using UnityEngine;

namespace UIContent
{
    public class PopMessageContent : GameContent
    {
        #region Unit_Data
        private PopMessageView _view = null;
        #endregion

        public PopMessageContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            base.GetView(view);
            // `as` leaves _view null for a view of another type, and the handler would then throw.
            _view = view as PopMessageView;
        }

        protected override void AddEventListener()
        {
            base.AddEventListener();
            AddEvent(UIEventID.UIEventID_PopMessage, PopMessageEventResult);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_PopMessage);
        }
        #endregion

        #region Event_Result

        private void PopMessageEventResult(IEvent evt)
        {
            var popMessage = evt as PopMessageEvent;
            // The payload must be a PopMessageEvent; a bare send delivers null, and reading
            // StrContent would then throw.
            _view.ShowPage(popMessage.StrContent, popMessage.During);
        }
        #endregion

    }
}
