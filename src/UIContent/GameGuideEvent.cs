/*
 * Carries a guide request, made of a type, a tag and an amount, to GameGuideContent under
 * UIEventID_GameGuideEvent; it holds nothing to release, so DestroySelf is empty.
 */
namespace UIContent
{
    public class GameGuideEvent : IEvent, IDestroy
    {
        #region Constructor_Fun
        /// <summary>
        /// Amount defaults to 1, the same default ReplaceTextTag uses.
        /// </summary>
        public GameGuideEvent(int type, string tag, int amount = 1)
        {
            Type = type;
            Tag = tag;
            Amount = amount;
        }
        #endregion

        #region Unit_Data
        public System.Enum EventType
        {
            get { return UIEventID.UIEventID_GameGuideEvent; }
        }

        public int Type;
        public string Tag;
        public int Amount;
        #endregion

        public string ToSring()
        {
            return UIEventID.UIEventID_GameGuideEvent.ToString();
        }

        public void DestroySelf()
        {
        }
    }
}
