/*
 * Game over page: shows the ending title and story for the ending type in GameSettleBaseData. Its
 * next button passes that same data on to the settlement page.
 */
using UnityEngine;
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 游戏结束页面：结局的文字，继续进入结算页面
    /// </summary>
    public class GameOverView : UIBehaviour
    {
        private Text txtTitle;
        private Text txtStory;
        private Button btnNext;

        private GameOverViewContent _content;
        private GameSettleBaseData _settleBaseData;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtTitle = Bind<Text>(iu, "TxtTitle");
            txtStory = Bind<Text>(iu, "TxtStory");
            btnNext = Bind<Button>(iu, "BtnNext");
        }

        protected override void CreatContent()
        {
            _content = new GameOverViewContent(this);
        }

        protected override void EventBind()
        {
            base.EventBind();
            btnNext.onClick.AddListener(BtnNextClick);
            btnNext.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            btnNext.onClick.RemoveAllListeners();
        }

        public override void ShowPage(DataBase data = null)
        {
            // The data is kept in a field because BtnNextClick passes it on to GameSettleView
            // after this call has returned.
            _settleBaseData = data as GameSettleBaseData;
            // Without settlement data the page stays hidden and its texts are left as they were.
            if (_settleBaseData == null)
            {
                return;
            }
            iu.gameObject.SetActive(true);
            // Index 0 gives the title and index 1 the next button's label; the label is looked up
            // under the button on every show.
            txtTitle.text = _content.GetGameOverText(0);
            Bind<Text>(btnNext.transform, "Text").text = _content.GetGameOverText(1);
            txtStory.text = _content.GetStoryText(_settleBaseData.OverType);
        }

        /// <summary>
        /// 进入结算页面
        /// </summary>
        private void BtnNextClick()
        {
            // This page closes before the settlement page opens with the stored data.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameOverView, false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameSettleView, true, _settleBaseData);
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }
    }
}
