/*
 * Supplies the load/save screen with save-slot information. Each RequirLoadOrSaveGameData call
 * reloads every save info from Save into one reused data object. GetView is empty, so no view
 * reference is kept.
 */
namespace UIContent
{
    public class LoadOrSaveGameContent : GameContent
    {
        #region Unit_Data

        private LoadOrSaveGameData _loadOrSaveGameData = new LoadOrSaveGameData();
        #endregion

        public LoadOrSaveGameContent(UIBehaviour view) : base(view)
        {
        }

        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
        }
        #endregion

        #region Public_Go

        public LoadOrSaveGameData RequirLoadOrSaveGameData()
        {
            // Save data is reloaded on each call rather than cached here.
            _loadOrSaveGameData.saveInfos = Save.LoadAllSaveInfos();
            return _loadOrSaveGameData;
        }
        #endregion
    }
}
