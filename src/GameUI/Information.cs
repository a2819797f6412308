/*
 * Information page with six tabs. Each open requests fresh texts and the city name from the
 * content object and shows the first tab. Each tab button switches the single scrolling text to
 * that tab's text. The button paths, the tab labels and the texts in ShowInformation are parallel
 * arrays matched by index.
 */
using UnityEngine;
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 信息页面：幸存者、食物、幸福、风险、科研、任务六个分页，以及城市名
    /// </summary>
    public class Information : UIBehaviour
    {
        /// <summary>
        /// PageButtons, PageNames and btnPages must keep the same length and order, since index i
        /// ties a button to its label and its text.
        /// </summary>
        private static readonly string[] PageButtons = { "BtnSurvivor", "BtnFood", "BtnHappiness", "BtnRisk", "BtnScience", "BtnTask" };
        private static readonly string[] PageNames = { "幸存者", "食物", "幸福", "风险", "科研", "任务" };

        private Button[] btnPages = new Button[6];
        private Text txtCityName;
        private Text txtContent;

        private InformationContent _content;
        private GameInformationData _informationData;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            Transform pages = Bind<Transform>(iu, "Pages");
            for (int i = 0; i < btnPages.Length; i++)
            {
                btnPages[i] = Bind<Button>(pages, PageButtons[i]);
            }
            txtCityName = Bind<Text>(iu, "TxtCityName");
            txtContent = Bind<Text>(iu, "ScrollRect/Content/TxtContent");
        }

        protected override void InitData()
        {
            base.InitData();
            // Labels are set once at init: the title from config and the tab captions from
            // PageNames.
            Bind<Text>(iu, "TxtTag").text = ConfigManager.Instance.GetGameUIPageNameText(UIPage.Information.ToString());
            for (int i = 0; i < btnPages.Length; i++)
            {
                Bind<Text>(btnPages[i].transform, "Text").text = PageNames[i];
            }
        }

        protected override void CreatContent()
        {
            _content = new InformationContent(this);
        }

        protected override void EventBind()
        {
            base.EventBind();
            for (int i = 0; i < btnPages.Length; i++)
            {
                // A fresh copy is made on each pass, so each listener captures its own tab index
                // and not the loop's final value.
                int index = i;
                btnPages[i].onClick.AddListener(() => ShowInformation(index));
                btnPages[i].onClick.AddListener(ButtonClickAudio);
            }
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            for (int i = 0; i < btnPages.Length; i++)
            {
                btnPages[i].onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// 每次打开都重新取一次数据，默认显示幸存者分页
        /// </summary>
        public override void ShowPage(DataBase data = null)
        {
            iu.gameObject.SetActive(true);
            _informationData = _content.RequirData();
            txtCityName.text = _content.GetCityName();
            ShowInformation(0);
        }

        private void ShowInformation(int index)
        {
            // The order follows the buttons: 0 survivors, 1 food, 2 happiness, 3 risk, 4 science
            // shows ScientistInfo, and 5 task shows TaskInfo.
            string[] infos = { _informationData.SurvivorInfo, _informationData.FoodInfo, _informationData.HappinessInfo,
                _informationData.RiskInfo, _informationData.ScientistInfo, _informationData.TaskInfo };
            txtContent.text = infos[index];
        }

        protected override void BtnCloseClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Information, false);
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }
    }
}
