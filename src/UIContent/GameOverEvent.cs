/*
 * Tells GameOverViewContent, under UIEventID_GameOver, how the game ended. The end type is set in
 * the constructor and cannot be changed afterwards because its setter is private. DestroySelf has
 * nothing to release.
 */
namespace UIContent
{
    public class GameOverEvent : IEvent, IDestroy
    {
        #region Constructor_Fun
        public GameOverEvent(GameOverType overType)
        {
            OverType = overType;
        }
        #endregion

        #region Unit_Data

        public System.Enum EventType
        {
            get { return UIEventID.UIEventID_GameOver; }
        }

        public GameOverType OverType
        {
            get;
            private set;
        }
        #endregion

        #region Interface_Go
        public void DestroySelf()
        {
        }
        #endregion

        public string ToSring()
        {
            return EventType.ToString();
        }
    }
}
