/*
 * Passes the FormData from each game-over tips event to the GameOverTips view; the listener exists
 * only between AddEventListener and RemoveEventListener.
 */
using GameUI;

namespace UIContent
{
    public class GameOverTipsContent : GameContent
    {
        #region Unit_Data
        private GameOverTips _view = null;
        #endregion

        public GameOverTipsContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void AddEventListener()
        {
            base.AddEventListener();
            AddEvent(UIEventID.UIEventID_GameOverTips, GameOverTipsEventResult);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_GameOverTips);
        }

        protected override void GetView(UIBehaviour view)
        {
            // A direct cast, so a view of the wrong type throws here instead of leaving _view
            // null.
            _view = (GameOverTips)view;
        }
        #endregion

        #region Event_Result

        private void GameOverTipsEventResult(IEvent evt)
        {
            // The payload must be a GameOverTipsEvent, because the cast result is used without a
            // null check.
            var gameTipsEvent = evt as GameOverTipsEvent;
            _view.SetGameTipsData(gameTipsEvent.Form);
        }
        #endregion

    }
}
