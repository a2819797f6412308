/*
 * Fills the achievement page from GameAchievementContent: the title, a description and, for each
 * pair of ending and reached flag, a name and a reached or not-reached label. The rows already
 * exist in the layout as children named Item1, Item2 and so on, so the page needs one child per
 * pair. Closing goes through GameUIManager.PageOperation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 成就界面：四个胜利结局，是否达成
    /// </summary>
    public class GameAchievementView : UIBehaviour
    {
        Text txtTag;
        Text txtDescribe;
        Transform transContent;
        private GameAchievementContent _content;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtTag = Bind<Text>(iu, "TxtTag");
            txtDescribe = Bind<Text>(iu, "TxtDescribe");
            transContent = Bind<Transform>(iu, "Content");
        }

        protected override void CreatContent()
        {
            _content = new GameAchievementContent(this);
        }

        public override void ShowPage(DataBase data = null)
        {
            // The title is looked up by the enum member's name.
            txtTag.text = _content.GetPageTitle(UIPage.GameAchievementView.ToString());
            txtDescribe.text = _content.GetChievementDescribeText();
            List<KeyValuePair<GameOverType, bool>> list = _content.RequirData();
            for (int i = 0; i < list.Count; i++)
            {
                // Pair i goes to the child named Item followed by i + 1, so the first pair fills
                // Item1.
                Transform item = Bind<Transform>(transContent, "Item" + (i + 1));
                // The ending's enum name, such as Win_AirportAway, is the key for its display
                // name.
                Bind<Text>(item, "TxtName").text = _content.GetAchivementName(list[i].Key.ToString());
                Bind<Text>(item, "TxtState").text = list[i].Value ? "已达成" : "未达成";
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
            // The close button only asks the manager to close this page; the manager decides how
            // it is hidden.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameAchievementView, false);
        }
    }
}
