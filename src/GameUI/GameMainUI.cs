/*
 * Main game page: binds the status texts, the action buttons and the map, and turns each click
 * into a page request to GameUIManager or a call on its content object. Showing the page starts
 * the page's music, re-enables the end-of-day button, refreshes the status bar, rebuilds the map
 * and asks for the first new-game guide. Ending a day disables the button until
 * GameMainCanFinishResult is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 游戏主界面：状态栏、结束当天、地图，以及幸存者、信息、设置与搜索的入口
    /// </summary>
    public class GameMainUI : UIBehaviour
    {
        #region 组件
        Text txtDay;
        Text txtSurvivor;
        Text txtFood, txtAddFood;
        Text txtDanger;
        Text txtBuilding;
        Text txtHappiness;
        Button btnNext;         //结束当天
        Button btnSurvivor, btnInformation, btnSet, btnSearch;
        MapView mapView;
        #endregion

        private GameMainUIContent _content;

        #region 重写方法
        protected override void BindGameObject()
        {
            base.BindGameObject();
            // The status texts are looked up under the Top child, so their paths are relative to
            // it.
            Transform top = Bind<Transform>(iu, "Top");
            txtDay = Bind<Text>(top, "TxtDay");
            txtSurvivor = Bind<Text>(top, "Survivor/TxtAmount");
            txtFood = Bind<Text>(top, "Food/TxtAmount");
            txtAddFood = Bind<Text>(top, "Food/TxtAdd");
            txtDanger = Bind<Text>(top, "Danger/TxtAmount");
            txtBuilding = Bind<Text>(top, "Building/TxtAmount");
            txtHappiness = Bind<Text>(top, "Happiness/TxtAmount");

            btnNext = Bind<Button>(iu, "BtnNext");
            btnSurvivor = Bind<Button>(iu, "BtnSurvivor");
            btnInformation = Bind<Button>(iu, "BtnInformation");
            btnSet = Bind<Button>(iu, "BtnSet");
            btnSearch = Bind<Button>(iu, "BtnSearch");
            mapView = Bind<MapView>(iu, "Map");
        }

        protected override void CreatContent()
        {
            _content = new GameMainUIContent(this);
        }

        protected override void EventBind()
        {
            base.EventBind();
            btnNext.onClick.AddListener(BtnNextClick);
            btnSurvivor.onClick.AddListener(BtnSurvivorClick);
            btnInformation.onClick.AddListener(BtnInformationClick);
            btnSet.onClick.AddListener(BtnSetClick);
            btnSearch.onClick.AddListener(BtnSearchClick);

            // Each button also plays the click sound; EventRemove clears both kinds of listener
            // with RemoveAllListeners.
            btnNext.onClick.AddListener(ButtonClickAudio);
            btnSurvivor.onClick.AddListener(ButtonClickAudio);
            btnInformation.onClick.AddListener(ButtonClickAudio);
            btnSet.onClick.AddListener(ButtonClickAudio);
            btnSearch.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            btnNext.onClick.RemoveAllListeners();
            btnSurvivor.onClick.RemoveAllListeners();
            btnInformation.onClick.RemoveAllListeners();
            btnSet.onClick.RemoveAllListeners();
            btnSearch.onClick.RemoveAllListeners();
        }
        #endregion

        #region 显示
        public override void ShowPage(DataBase data = null)
        {
            iu.gameObject.SetActive(true);
            //播放游戏界面的音乐
            UISingletonBase<GameAudioManager>.Instance.PlayBGM(UIPage.GameMainUI.ToString());
            // Showing the page always re-enables ending the day, whatever state the button was
            // left in.
            btnNext.interactable = true;
            RefreshMainData();
            mapView.ShowPage();
            // 新游戏的第一条引导
            UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.NEW_GAME, 0.ToString(), 2);
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }

        /// <summary>
        /// 刷新状态栏
        /// </summary>
        public void RefreshMainData()
        {
            // Values are requested from the content object on every call; nothing is cached here.
            GameMainData data = _content.RequireGameMainData();
            txtDay.text = "第" + data.Day + "天";
            txtSurvivor.text = data.CurrentSurvivors + "/" + data.MaxSurvivors;
            txtFood.text = data.CurrentFoods.ToString();
            // A non-negative change gets an explicit plus: 5 shows as +5 and 0 as +0, while -3
            // keeps its own minus sign as -3.
            txtAddFood.text = (data.AddFoods >= 0 ? "+" : "") + data.AddFoods;
            // Danger is shown as a percentage, e.g. 30 becomes 30%.
            txtDanger.text = data.Danger + "%";
            txtBuilding.text = data.CurrentBuilding.ToString();
            txtHappiness.text = data.Happiness.ToString();
        }

        /// <summary>
        /// 当天的事件都结束了，可以进入下一天
        /// </summary>
        public void GameMainCanFinishResult()
        {
            // Within this class, only this method and ShowPage enable the button again after
            // BtnNextClick has disabled it.
            btnNext.interactable = true;
        }
        #endregion

        #region 按钮
        void BtnNextClick()
        {
            // 当天的事件结束前（UIEventID_StartNext）不能再次结束当天
            btnNext.interactable = false;
            GameManager.GetGameManager().Run();
        }

        void BtnSurvivorClick()
        {
            // The survivor page is opened with survivor-type detail data.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SurvivorDetail, true, new SurvivorDetailData(DataType.SURVIVOR));
        }

        void BtnInformationClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Information, true);
        }

        void BtnSetClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SetUI, true);
        }

        void BtnSearchClick()
        {
            _content.SearchMap();
        }
        #endregion
    }
}
