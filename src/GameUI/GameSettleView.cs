/*
 * Settlement page: asks its content object for the settlement texts of the ending type in
 * GameSettleBaseData and shows them. Its return button closes the page and opens the loading page.
 */
using UnityEngine;
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 结算页面：击杀、任务、尸潮、各职业人数、最强幸存者、建筑、科研成就，返回登录界面
    /// </summary>
    public class GameSettleView : UIBehaviour
    {
        private Text txtTag;
        private Text txtContent;
        private Text txtSurvivorInfo;
        private Text txtStrongestName;
        private Text txtStrongestAttributes;
        private Text txtBuilding;
        private Button btnReturn;

        private GameSettleContent _content;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtTag = Bind<Text>(iu, "TxtTag");
            txtContent = Bind<Text>(iu, "TxtContent");
            txtSurvivorInfo = Bind<Text>(iu, "TxtSurvivorInfo");
            txtStrongestName = Bind<Text>(iu, "Strongest/TxtName");
            txtStrongestAttributes = Bind<Text>(iu, "Strongest/TxtAttributes");
            txtBuilding = Bind<Text>(iu, "TxtBuilding");
            btnReturn = Bind<Button>(iu, "BtnReturn");
        }

        protected override void CreatContent()
        {
            _content = new GameSettleContent(this);
        }

        protected override void EventBind()
        {
            base.EventBind();
            btnReturn.onClick.AddListener(BtnReturnClick);
            btnReturn.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            btnReturn.onClick.RemoveAllListeners();
        }

        public override void ShowPage(DataBase data = null)
        {
            GameSettleBaseData settleBaseData = data as GameSettleBaseData;
            // Opened without settlement data, the page stays hidden and no texts are requested.
            if (settleBaseData == null)
            {
                return;
            }
            iu.gameObject.SetActive(true);
            // The texts are built from the ending type on each show and are not kept between
            // shows.
            GameSettleData settleData = _content.RequireData(settleBaseData.OverType);
            txtTag.text = settleData.tag;
            txtContent.text = settleData.textContent;
            txtSurvivorInfo.text = settleData.textSurvivorInfo;
            txtStrongestName.text = settleData.StrongestSurvivorName;
            //属性与其他页面一样按十分之一显示
            txtStrongestAttributes.text = string.Join(" ", settleData.StrongestSurvivorAttributes.ConvertAll(v => ((float)v / 10).ToString()));
            txtBuilding.text = settleData.BuildingText;
        }

        /// <summary>
        /// 返回登录界面
        /// </summary>
        private void BtnReturnClick()
        {
            // The page is hidden through GameUIManager before the loading page is requested, so
            // both changes go through its page table.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameSettleView, false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Loading, true);
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }
    }
}
