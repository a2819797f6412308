/*
 * Opens the game-over page and supplies its texts. When a game-over event arrives, the handler
 * asks GameUIManager to show UIPage.GameOverView with a GameSettleBaseData built from the event's
 * end type. The page's texts come from ConfigManager: fixed ones by number, and the story by the
 * end type's name.
 */
using GameUI;
using System.Text;
using UnityEngine;

namespace UIContent
{
    public class GameOverViewContent : GameContent
    {
        #region Unit_Data

        private GameOverView _view = null;
        #endregion
        public GameOverViewContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            // The base GetView runs before the typed reference is stored, so any base setup
            // happens first.
            base.GetView(view);
            _view = view as GameOverView;
        }

        protected override void AddEventListener()
        {
            base.AddEventListener();
            AddEvent(UIEventID.UIEventID_GameOver, GameOverEventResult);
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
            RemoveEvent(UIEventID.UIEventID_GameOver);
        }

        #endregion

        #region Public_Go

        /// <summary>
        /// 目前文本换行问题直接取出文字来设置带换行的文字到对应位置
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetGameOverText(int index)
        {
            // The config key is the index in decimal; for example, 2 looks up "2".
            return ConfigManager.Instance.GetGameOverTexts(index.ToString());
        }

        public string GetStoryText(GameOverType type)
        {
            // The key is the enum member's name, so each GameOverType needs a config entry under
            // exactly that name.
            var content = ConfigManager.Instance.GetGameOverTexts(type.ToString());
            StringBuilder sb = new StringBuilder();
            // The builder only copies the text, so the return value equals the config lookup.
            sb.Append(content);
            return sb.ToString();
        }
        #endregion

        #region Event_Result

        private void GameOverEventResult(IEvent evt)
        {
            var over = evt as GameOverEvent;
            // The handler does not update _view directly; the end type reaches the page inside the
            // GameSettleBaseData passed to PageOperation.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameOverView, true, new GameSettleBaseData(over.OverType, true));
        }

        #endregion


    }
}
