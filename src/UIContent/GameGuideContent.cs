/*
 * Turns a guide event into display text and hands it to the guide view. On each guide event,
 * GameGuideEventResult gets the configured text lines for the event's type, tag and amount.
 * ReplaceTextTag fills their placeholder tags with live values from GameData and UIDataPackaging.
 * The result is stored in one shared GameGuideData, which is then passed to the view. The listener
 * is active between AddEventListener and RemoveEventListener, and the handler uses _view, which
 * stays null until GetView sets it.
 */
using GameUI;
using System.Collections.Generic;
using System.Text;

namespace UIContent
{
    public class GameGuideContent : GameContent
    {
        #region Unit_Data

        /// <summary>
        /// The same GameGuideData is reused for every event: its ShowText is overwritten each time,
        /// and the view receives the same object with new contents.
        /// </summary>
        private GameGuideData _gameGuideData = new GameGuideData();
        private GameGuide _view = null;
        #endregion

        #region Constant

        /// <summary>
        /// Placeholder tags that ReplaceTextTag searches for in the configured text;
        /// StringBuilder.Replace swaps every occurrence, and a tag that is absent leaves the text
        /// unchanged.
        /// </summary>
        private const string CityName = "[#CityName]";
        private const string SurvivorTotal = "[#SurvivorTotal]";
        private const string BuildingTotal = "[#BuildingTotal]";
        private const string BuildingNeedToRecoverd = "[#BuildingNeedToRecoverd]";
        private const string SurvivorPerBuilding = "[#SurvivorPerBuilding]";
        private const string FoodProductPerDayFromFarm = "[#FoodProductPerDayFromFarm]";
        private const string FoodTotal = "[#FoodTotal]";
        private const string NeedDay = "[#NeedDay]";
        private const string HappinessTotal = "[#HappinessTotal]";
        private const string HappinessLimit = "[#HappinessLimit]";
        #endregion

        public GameGuideContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void AddEventListener()
        {
            base.AddEventListener();
            // Each event id maps to a single handler in the event center, so this class is the one
            // receiver of guide events while registered.
            AddEvent(UIEventID.UIEventID_GameGuideEvent, GameGuideEventResult);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_GameGuideEvent);
        }

        protected override void GetView(UIBehaviour view)
        {
            // A direct cast throws InvalidCastException if the view is of another type, so a wrong
            // view fails here rather than later in the handler.
            _view = (GameUI.GameGuide)view;
        }
        #endregion

        #region Event_Result

        private void GameGuideEventResult(IEvent evt)
        {
            var gameGuideEvent = evt as GameGuideEvent;
            // The cast result is not null-checked, so every send of this id carries a GameGuideEvent.
            _gameGuideData.ShowText = ReplaceTextTag(gameGuideEvent.Type, gameGuideEvent.Tag, gameGuideEvent.Amount);
            _view.SetGameGuieData(_gameGuideData);
        }
        #endregion

        #region Unit_Function

        /// <summary>
        /// Gets the text lines for the guide, then edits the list in place and returns it. Amount
        /// defaults to 1 and is only passed on to the config lookup. A type that matches no branch
        /// comes back exactly as configured.
        /// </summary>
        private List<string> ReplaceTextTag(int type, string tag, int amount = 1)
        {
            var list = GameManager.GetConfigManager().GetGameGuideTextTag(type, tag, amount);

            if (type == (int)GuideType.NEW_GAME)
            {
                StringBuilder sb = new StringBuilder(list[0]);
                sb.Replace(CityName, GameData.G_City_Name);
                sb.Replace(SurvivorTotal, UIDataPackaging.RoomLiveSurvivor.ToString());
                sb.Replace(BuildingTotal, UIDataPackaging.BuildingRecovered.ToString());
                list[0] = sb.ToString();

                StringBuilder sb2 = new StringBuilder(list[1]);
                sb2.Replace(BuildingNeedToRecoverd, UIDataPackaging.TotalBuildCount.ToString());
                list[1] = sb2.ToString();
            }
            else if (type == (int)GuideType.BUILD)
            {
                StringBuilder sb = new StringBuilder(list[0]);
                if (tag == "8")
                {
                    // The per-building survivor figure is the literal "1", not a value read from
                    // game state.
                    sb.Replace(SurvivorPerBuilding, "1");
                }
                else if (tag == "1")
                {
                    // Tag "1" shows the current food total from UIDataPackaging.
                    sb.Replace(FoodTotal, UIDataPackaging.FoodTotal.ToString());
                }
                list[0] = sb.ToString();
            }
            else if (type == (int)GuideType.TASK_SETTLE)
            {
                StringBuilder sb = new StringBuilder(list[0]);
                // The needed-days figure is the fixed string "3".
                sb.Replace(NeedDay, "3");
                list[0] = sb.ToString();
            }
            else if (type == (int)GuideType.EVENT_NOTHING)
            {
                StringBuilder sb = new StringBuilder(list[0]);
                sb.Replace(BuildingNeedToRecoverd, UIDataPackaging.TotalBuildCount.ToString());
                list[0] = sb.ToString();
            }
            else if (type == (int)GuideType.HAPPINESS)
            {
                StringBuilder sb = new StringBuilder(list[0]);
                // Only the happiness total is filled; other tags in this line stay as they are.
                sb.Replace(HappinessTotal, UIDataPackaging.HappinessTotal.ToString());

                list[0] = sb.ToString();
            }
            // The caller stores this list as ShowText, so the view gets the edited lines in their
            // configured order.
            return list;
        }
        #endregion

    }
}
