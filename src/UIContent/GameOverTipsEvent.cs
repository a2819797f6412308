/*
 * Carries a FormData for the game-over tips page under UIEventID_GameOverTips; the constructor
 * only stores it.
 */
namespace UIContent
{
    public class GameOverTipsEvent : IEvent, IDestroy
    {
        #region Constructor_Fun
        public GameOverTipsEvent(FormData form)
        {
            Form = form;
        }
        #endregion

        #region Unit_Data
        public System.Enum EventType
        {
            get { return UIEventID.UIEventID_GameOverTips; }
        }

        /// <summary>
        /// A public field, so the form can still be replaced after the event is created and before
        /// it is delivered.
        /// </summary>
        public FormData Form;
        #endregion

        #region Interface_Go
        public string ToSring()
        {
            return UIEventID.UIEventID_GameOverTips.ToString();
        }

        public void DestroySelf()
        {
        }
        #endregion

    }
}
