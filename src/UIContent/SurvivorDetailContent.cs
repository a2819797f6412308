/*
 * Gives the survivor detail screen the current player list and equipment list, each wrapped in its
 * own reused data object that is refilled on every request.
 */
using GameUI;

namespace UIContent
{
    public class SurvivorDetailContent : GameContent
    {
        #region Unit_Data

        private SurvivorDetail _view = null;
        private SurvivorData _survivorData = new SurvivorData();
        private EquipData _equipData = new EquipData();
        #endregion
        public SurvivorDetailContent(UIBehaviour view) : base(view)
        {
        }

        #region Override_Go
        protected override void GetView(UIBehaviour view)
        {
            _view = (SurvivorDetail)view;          
        }

        #endregion

        #region Public_Go

        public SurvivorData RequirSurvivorData()
        {
            // Refreshed on each call from the player manager; the same SurvivorData object is
            // returned every time.
            _survivorData.players = GameManager.GetPlayerManager().m_listPlayer;
            return _survivorData;
        }

        public EquipData RequirEquipData()
        {
            // Refreshed on each call in the same way, from the equipment manager.
            _equipData.equips = GameManager.GetEquipManager().ListEquip;
            return _equipData;
        }
        #endregion

    }
}
