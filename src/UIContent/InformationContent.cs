/*
 * Gives the information screen its page texts and the city name. RequirData copies six page
 * contents from InformationData into a reused GameInformationData. GetCityName reads GameData
 * directly, and this class adds no event listeners of its own.
 */
using GameUI;

namespace UIContent
{
    public class InformationContent : GameContent
    {
        #region Unit_Data

        private Information _view = null;
        /// <summary>
        /// A single data object returned by every RequirData call; its six fields are overwritten
        /// each time.
        /// </summary>
        private GameInformationData _gameInformationData = new GameInformationData();
        #endregion
        public InformationContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            _view = view as Information;
        }
        #endregion

        #region Public_Go

        public GameInformationData RequirData()
        {
            _gameInformationData.SurvivorInfo = InformationData.SurvivorPage;
            _gameInformationData.FoodInfo = InformationData.FoodPage;
            _gameInformationData.HappinessInfo = InformationData.HappinessPage;
            _gameInformationData.RiskInfo = InformationData.RiskPage;
            _gameInformationData.TaskInfo = InformationData.TaskPage;
            _gameInformationData.ScientistInfo = InformationData.ScientistPage;

            return _gameInformationData;
        }

        public string GetCityName()
        {
            // Read at call time, so a city name set after the screen opens is picked up on the
            // next call.
            return GameData.G_City_Name;
        }
        #endregion

    }
}
