/*
 * Carries a mission's result FormData under UIEventID_MissionEnd. TaskSettleContent, which listens
 * for that id, casts its payload to this type, and so does RandomEventContent, which listens for
 * UIEventID_PlotEnd.
 */
namespace UIContent
{
    public class MissionEndEvent : IEvent, IDestroy
    {
        #region Constructor_Fun

        public MissionEndEvent(FormData formdata)
        {
            this.FormData = formdata;
        }
        #endregion
        #region Unit_Data

        /// <summary>
        /// 任务执行结果单
        /// </summary>
        public FormData FormData;

        public System.Enum EventType
        {
            get { return UIEventID.UIEventID_MissionEnd; }
        }

        /// <summary>
        /// Returns the MissionEnd id name even when the event was sent under PlotEnd, so log lines
        /// name MissionEnd.
        /// </summary>
        public string ToSring()
        {
            return UIEventID.UIEventID_MissionEnd.ToString();
        }

        public void DestroySelf()
        {
        }

        #endregion


    }
}
