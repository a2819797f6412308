/*
 * Connects the main game screen to the global game state. The view pulls a snapshot through
 * RequireGameMainData, which copies the GameData counters into a reused GameMainData. Two events
 * tell the view to refresh its data or to act on a finishable day. SearchMap passes a map-icon
 * request on to MapEventManager.
 */
using GameUI;

namespace UIContent
{
    public class GameMainUIContent : GameContent
    {
        #region Unit_Data

        /// <summary>
        /// A single snapshot object reused by every call, so any holder of the returned object also
        /// sees later refreshes.
        /// </summary>
        private GameMainData _gameMainData = new GameMainData();
        private GameMainUI _view = null;
        #endregion

        public GameMainUIContent(UIBehaviour view) : base(view)
        {
        }

        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            // `as` gives null for a view of another type, and both handlers below would then
            // throw.
            _view = view as GameMainUI;
        }

        protected override void AddEventListener()
        {
            base.AddEventListener();
            AddEvent(UIEventID.UIEventID_MainInfo, GameMainDataResult);
            // StartNext is routed to the view's finish handling, separate from the data refresh on
            // MainInfo.
            AddEvent(UIEventID.UIEventID_StartNext, GameMainCanFinish);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_MainInfo);
            RemoveEvent(UIEventID.UIEventID_StartNext);
        }
        #endregion

        #region Public_Go

        public GameMainData RequireGameMainData()
        {
            // Each call overwrites all nine fields from GameData, so the snapshot matches the
            // globals at the time of the call.
            _gameMainData.Day = GameData.G_iDay;
            _gameMainData.CurrentSurvivors = GameData.G_iCurrentPeople;
            _gameMainData.MaxSurvivors = GameData.G_iMaxPeople;
            _gameMainData.CurrentFoods = GameData.G_iFoods;
            _gameMainData.AddFoods = GameData.G_iAddFoods;
            _gameMainData.Danger = GameData.G_iDanger;
            _gameMainData.CurrentBuilding = GameData.G_iCurrentBuilding;
            _gameMainData.MaxBuilding = GameData.G_iMaxBuilding;
            _gameMainData.Happiness = GameData.G_iHappiness;
            return _gameMainData;
        }

        public void SearchMap()
        {
            // This only sends MapIconShowStateChange; this class changes no map state itself.
            MapEventManager.Instance.Dispatch(EventId.MapIconShowStateChange);
        }
        #endregion

        #region Event_Result

        /// <summary>
        /// GameMainUI数据刷新指引
        /// </summary>
        /// <param name="evt"></param>
        public void GameMainDataResult(IEvent evt)
        {
            Utils.DebugMessage("MainUI value change!");
            // The event payload is ignored; the view is only told to refresh.
            _view.RefreshMainData();
        }

        public void GameMainCanFinish(IEvent evt)
        {
            _view.GameMainCanFinishResult();
        }
        #endregion
    }
}
