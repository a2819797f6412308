/*
 * Sends the result form of a zombie attack to the ZombiesAttack view. On UIEventID_ZombiesAttack
 * it copies the event's FormData into a reused ZombiesAttackData and passes it to the view.
 */
using GameUI;

namespace UIContent
{
    public class ZombiesAttackContent : GameContent
    {
        #region Unit_Data

        /// <summary>
        /// Reused for every attack event, so the view receives the same object with a new form each
        /// time.
        /// </summary>
        private ZombiesAttackData zombiesAttackData = new ZombiesAttackData();
        private ZombiesAttack _view = null;
        #endregion

        public ZombiesAttackContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            _view = view as ZombiesAttack;
        }

        protected override void AddEventListener()
        {
            base.AddEventListener();
            // Only this id is handled; the payload is expected to be a ZombiesAttackDataEvent.
            AddEvent(UIEventID.UIEventID_ZombiesAttack, ReceiveZombiesAttackData);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_ZombiesAttack);
        }
        #endregion

        #region Public_Go

        public void ReceiveZombiesAttackData(IEvent evt)
        {
            // The cast result is used without a null check, so an event of another type, or a bare
            // send, throws on the next line.
            ZombiesAttackDataEvent attackEvent =  evt as ZombiesAttackDataEvent;
            zombiesAttackData.formData = attackEvent.mformData;
            _view.SetAttackData(zombiesAttackData);
        }
        #endregion
    }
}
