/*
 * Load-game page on the login screen. Each open fetches the save-slot data, hides every row, then
 * shows one row per slot, reusing rows cloned from the template or cloning new ones. Rows report
 * back through two callbacks, one for selection and one for loading. Loading a filled slot
 * restores that slot's save and guide progress, swaps the pages to loading and starts the game.
 * The new-game button switches to the quick-game page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// 存档读档 登录界面对应内容中读档页面   只有 读档 动作（与SaveGameData对应）
    /// </summary>
    public class LoadGameData : UIBehaviour
    {
        //transform 的组件
        private GameObject Temp;
        private Transform transContent;
        private Button btnNewGame;
        //内容的引用
        private LoadOrSaveGameData loadOrSaveGameData;
        //item组件
        private List<LoadOrSaveGameTemp> loadOrSaveGameTemps = new List<LoadOrSaveGameTemp>();
        /// <summary>
        /// Index of the selected row. currentItem is the row at that index, or null until a row is
        /// first selected.
        /// </summary>
        private int _SelectIndex;
        private LoadOrSaveGameTemp currentItem;

        private UIContent.LoadOrSaveGameContent _content;
        protected override void BindGameObject()
        {
            base.BindGameObject();
            transContent = Bind<Transform>(transform, "ScrollRect/ContentMask/Content");
            Temp = Bind<Transform>(transContent, "Temp").gameObject;
            btnNewGame = Bind<Button>(transform, "BtnNewGame");
        }
        protected override void InitData()
        {
            base.InitData();
            //赋值
            Bind<Text>(transform, "TxtTitle").text = ConfigManager.Instance.GetGameUIPageNameText(UIPage.LoadGameData.ToString());
            Bind<Text>(transform, "TxtDescribe").text = ConfigManager.Instance.GetGameSaveOrLoadText(LoadSaveType.Normal.ToString());
            Bind<Text>(transform, "TxtDescribe2").text = ConfigManager.Instance.GetGameSaveOrLoadText(LoadSaveType.Describe2.ToString());
        }

        protected override void CreatContent()
        {
            _content = new UIContent.LoadOrSaveGameContent(this);
        }

        public override void ShowPage(DataBase data = null)
        {
            base.ShowPage(data);
            transform.gameObject.SetActive(true);
            InitPage();
        }

        private void InitPage()
        {
            loadOrSaveGameData = _content.RequirLoadOrSaveGameData();
            ResetItems();
            InitDataItems();
        }

        private void InitDataItems()
        {
            // 与存档页面相同：每个存档位一行，模板之后第i个子物体对应存档位i-1
            for (int i = 1; i <= loadOrSaveGameData.saveInfos.Length; i++)
            {
                LoadOrSaveGameTemp temp;
                // With the template plus 2 built rows, childCount is 3: i = 1 and 2 reuse rows 0
                // and 1, and i = 3 clones a new row that becomes row 2.
                if (transContent.childCount > i)
                {
                    temp = loadOrSaveGameTemps[i - 1];
                    temp.gameObject.SetActive(true);
                }
                else
                {
                    Transform trans = Utils.CreatNewGameObject(Temp, transContent);
                    temp = Bind<LoadOrSaveGameTemp>(trans);
                    loadOrSaveGameTemps.Add(temp);
                }
                temp.ShowPage(i - 1, loadOrSaveGameData.saveInfos[i - 1], SelectCallBack, LoadGame);
            }
        }

        private void SelectCallBack(int itemindex)
        {
            // When a different row is selected, the row selected before is told to HideOtherBg
            // before the selection moves.
            if (currentItem != null && itemindex != _SelectIndex)
            {
                currentItem.HideOtherBg();
            }
            _SelectIndex = itemindex;
            currentItem = loadOrSaveGameTemps[_SelectIndex];
        }

        /// <summary>
        /// 读取存档位，恢复该存档的引导记录，然后进入游戏；空存档位不读取
        /// </summary>
        private void LoadGame(int index)
        {
            // A slot counts as empty when its row's data has enable set to false; only a message
            // is logged and the pages stay as they are.
            if (!loadOrSaveGameTemps[index]._loadOrSaveGameData.enable)
            {
                Utils.DebugMessage("空存档!");
                return;
            }
            CreateGameManager.LoadGame(index);
            // The guide progress is read for the same slot index as the save, so the guides carry
            // on from that save's record.
            UISingletonBase<UIGameConfig>.Instance.ReadGameGuideConfig(index);

            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Loading, true);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.LoadGameData, false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.LoginUI, false);
            // The game starts only after the loading page is open and the load and login pages are
            // hidden.
            CreateGameManager.StartGame();
        }

        private void BtnNewGameClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.LoadGameData, false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.QuickGame, true);
        }

        public override void HidePage()
        {
            base.HidePage();
            transform.gameObject.SetActive(false);
        }

        private void ResetItems()
        {
            // Every built row is hidden first, so rows beyond the current slot count stay hidden
            // after InitDataItems.
            int count = loadOrSaveGameTemps.Count;
            for (int i = 0; i < count; i++)
            {
                loadOrSaveGameTemps[i].HidePage();
            }
        }

        protected override void EventBind()
        {
            base.EventBind();
            btnNewGame.onClick.AddListener(BtnNewGameClick);
            btnNewGame.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            btnNewGame.onClick.RemoveAllListeners();
        }

        protected override void BtnCloseClick()
        {
            base.BtnCloseClick();
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.LoadGameData, false);
        }
    }
}
