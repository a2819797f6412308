/*
 * Carries a zombie attack's result FormData under UIEventID_ZombiesAttack for
 * ZombiesAttackContent; the constructor only stores it.
 */
namespace UIContent
{
    public class ZombiesAttackDataEvent : IEvent, IDestroy
    {
        #region Constructor_Fun
        public ZombiesAttackDataEvent(FormData formData)
        {
            mformData = formData;
        }
        #endregion

        #region Unit_Data
        public System.Enum EventType
        {
            get { return UIEventID.UIEventID_ZombiesAttack; }
        }
        /// <summary>
        /// Public and writable, so the form can still be replaced before delivery; the handler
        /// reads it once, when the event is broadcast.
        /// </summary>
        public FormData mformData;

        public string ToSring()
        {
            return UIEventID.UIEventID_ZombiesAttack.ToString();
        }
        #endregion

        #region Interface_Go
        public void DestroySelf()
        {
        }
        #endregion

    }
}
