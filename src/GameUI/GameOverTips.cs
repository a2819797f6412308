/*
 * Story tip page. SetGameTipsData stores the form data and opens the page through GameUIManager,
 * and ShowPage fills the title and text from it. The close button calls the stored callback with
 * true and then closes the page.
 */
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 剧情提示界面：显示提示的标题与内容，点击关闭按钮（BtnClose）关闭并回调
    /// </summary>
    public class GameOverTips : UIBehaviour
    {
        private Text txtTitle;
        private Text txtContent;

        private GameOverTipsContent _content;
        /// <summary>
        /// Held from SetGameTipsData until the close click, which both use the same object.
        /// </summary>
        private FormData _formData;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtTitle = Bind<Text>(iu, "TxtTitle");
            txtContent = Bind<Text>(iu, "TxtContent");
        }

        protected override void CreatContent()
        {
            _content = new GameOverTipsContent(this);
        }

        /// <summary> 先存数据再打开页面，ShowPage 读取它 </summary>
        public void SetGameTipsData(FormData formData)
        {
            _formData = formData;
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameOverTips, true);
        }

        public override void ShowPage(DataBase data = null)
        {
            base.ShowPage(data);
            // ShowPage ignores its data argument and reads the form data stored by the last
            // SetGameTipsData call.
            txtTitle.text = _formData.m_Title;
            txtContent.text = _formData.ShowText;
            iu.gameObject.SetActive(true);
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }

        /// <summary> 关闭即确认：回调数据层后关闭页面 </summary>
        protected override void BtnCloseClick()
        {
            _formData.m_YesOrNoBackCall(true);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameOverTips, false);
        }
    }
}
