/*
 * Carries pop-up text and a display duration under UIEventID_PopMessage for PopMessageContent.
 */
namespace UIContent
{
    public class PopMessageEvent : IEvent, IDestroy
    {
        #region Constructor_Fun

        /// <summary>
        /// The duration defaults to 0.5 when the sender gives none.
        /// </summary>
        public PopMessageEvent(string str, float during = 0.5f)
        {
            StrContent = str;
            During = during;
        }
        #endregion
        #region Unit_Data

        /// <summary>
        /// 内容
        /// </summary>
        public string StrContent;

        public System.Enum EventType
        {
            get { return UIEventID.UIEventID_PopMessage; }
        }
        /// <summary>
        /// This is passed unchanged to PopMessageView.ShowPage as its second argument.
        /// </summary>
        public float During;

        public string ToSring()
        {
            return UIEventID.UIEventID_PopMessage.ToString();
        }

        public void DestroySelf()
        {
        }
        #endregion



    }
}
