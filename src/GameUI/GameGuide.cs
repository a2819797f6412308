/*
 * Guide tip page. SetGameGuieData sends the data through GameUIManager, which calls ShowPage to
 * fill the text and activate the page; closing also goes through the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 引导提示界面
    /// </summary>
    public class GameGuide : UIBehaviour
    {
        Text txtContent;
        private GameGuideContent _content;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtContent = Bind<Text>(iu, "TxtContent");
        }

        protected override void CreatContent()
        {
            _content = new GameGuideContent(this);
        }

        /// <summary>
        /// GameGuideContent填好文本后调用
        /// </summary>
        public void SetGameGuieData(GameGuideData data)
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameGuide, true, data);
        }

        public override void ShowPage(DataBase data = null)
        {
            GameGuideData guideData = data as GameGuideData;
            if (guideData != null)
            {
                // Each entry becomes its own line, e.g. ["a", "b"] shows as a, newline, b. Without
                // guide data the previous text stays, but the page still opens.
                txtContent.text = string.Join("\n", guideData.ShowText.ToArray());
            }
            iu.gameObject.SetActive(true);
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }

        protected override void BtnCloseClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameGuide, false);
        }
    }
}
