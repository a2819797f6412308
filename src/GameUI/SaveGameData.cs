/*
 * Runs the in-game save page. On each ShowPage it requests the current save list from
 * LoadOrSaveGameContent, hides every slot item, and then shows one slot per SaveInfo, reusing
 * earlier items and cloning the template for new ones. Slots report a selection through
 * SelectCallBack, which keeps a single slot highlighted, and report a second click through
 * SaveGame. Saving into an empty slot happens at once and refreshes the list; saving over an
 * occupied slot first asks for confirmation through PopUpWindowsUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    /// <summary>
    /// 存档读档 游戏操作对应内容中存档页面   只有 存档 动作
    /// </summary>
    public class SaveGameData : UIBehaviour
    {
        //transform 的组件
        private GameObject Temp;
        private Transform transContent;
        //内容的引用
        private LoadOrSaveGameData loadOrSaveGameData;
        //item组件
        private List<LoadOrSaveGameTemp> loadOrSaveGameTemps = new List<LoadOrSaveGameTemp>();
        /// <summary>
        /// Holds the index of the slot chosen last; the overwrite confirmation saves to this index.
        /// </summary>
        private int _SelectIndex;
        private LoadOrSaveGameTemp currentItem;

        private UIContent.LoadOrSaveGameContent _content;
        protected override void BindGameObject()
        {
            base.BindGameObject();
            transContent = Bind<Transform>(transform, "ScrollRect/ContentMask/Content");
            Temp = Bind<Transform>(transContent, "Temp").gameObject;
        }
        protected override void InitData()
        {
            base.InitData();
            //赋值
            Bind<Text>(transform, "TxtTitle").text = ConfigManager.Instance.GetGameUIPageNameText(UIPage.SaveGameData.ToString());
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
            // The data is requested again on every show, so the slots reflect saves made since the
            // last visit.
            loadOrSaveGameData = _content.RequirLoadOrSaveGameData();
            // Hiding every item first means items beyond the new list length stay hidden, and no
            // old details remain on reused items.
            ResetItems();
            InitDataItems();

        }

        private void InitDataItems()
        {
            // Loops over every entry, so an array of length 4 shows 4 slots with indexes 0 to 3.
            for (int i = 1; i <= loadOrSaveGameData.saveInfos.Length; i++)
            {
                LoadOrSaveGameTemp temp;
                // The template is also a child of the content, so after k items have been created
                // there are k+1 children, and slot i reuses item i-1 while i is at most k.
                // Example: once 4 slots exist, childCount is 5 and slots 1 to 4 are all reused.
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
                // Passes the zero-based save index, the same value LoadOrSaveGameTemp derives from
                // its sibling position when clicked.
                temp.ShowPage(i - 1, loadOrSaveGameData.saveInfos[i - 1], SelectCallBack, SaveGame);
            }
        }

        private void SelectCallBack(int itemindex)
        {
            // Clicking the same slot again keeps it armed. Choosing another slot resets the
            // previous one, so it needs two clicks again.
            if (currentItem != null && itemindex != _SelectIndex)
            {
                currentItem.HideOtherBg();
            }
            _SelectIndex = itemindex;
            currentItem = loadOrSaveGameTemps[_SelectIndex];
        }

        private void SaveGame(int index)
        {
            UISingletonBase<GameUIManager>.Instance.IsGameUpdate = false;
            // Reads the item's own data rather than _SelectIndex. The two agree because a click
            // selects a slot before it operates on it.
            if (loadOrSaveGameTemps[index]._loadOrSaveGameData.enable)
            {
                UISingletonBase<GameUIManager>.Instance
                    .PageOperation(UIPage.PopUpWindowsUI, true, new PopMessageData(ConfigManager.Instance.GetGamePopWindowMessageText(PopMessageDataType.SaveGame.ToString()), BtnConfirmCallBack, BtnCancelCallBack));
            }
            else
            {
                // For an empty slot, the game is saved at once and the list is rebuilt so the slot
                // shows its new details.
                CreateGameManager.SaveGame(index);
                UISingletonBase<UIGameConfig>.Instance.SaveGameGuideConfig(index);
                InitPage();
            }
        }

        void BtnConfirmCallBack()
        {
            Utils.DebugMessage("存档覆盖" + _SelectIndex);
            // Relies on _SelectIndex still matching the slot that opened the dialog.
            CreateGameManager.SaveGame(_SelectIndex);
            UISingletonBase<UIGameConfig>.Instance.SaveGameGuideConfig(_SelectIndex);

            // Opens this page again through GameUIManager once the dialog has closed.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SaveGameData, true);
        }

        void BtnCancelCallBack()
        {

            Utils.DebugMessage("取消存档!");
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
            // Covers every item created so far, including ones beyond the current list length.
            int count = loadOrSaveGameTemps.Count;
            for (int i = 0; i < count; i++)
            {
                loadOrSaveGameTemps[i].HidePage();
            }
        }

        protected override void EventBind()
        {
            base.EventBind();
        }

        protected override void EventRemove()
        {
            base.EventRemove();
        }

        protected override void BtnCloseClick()
        {
            base.BtnCloseClick();
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SaveGameData,false);
        }
    }

}
