/*
 * Drives one slot in the save and load list. ShowPage receives a SaveInfo and two index callbacks
 * from the owning list, and fills in the name, time and four counts only when the slot's enable
 * flag is set. A click enlarges and highlights the slot and reports its index through the select
 * callback. A second click while the slot is still armed also fires the operation callback. The
 * owner clears the previously chosen slot through HideOtherBg, and HidePage wipes the slot before
 * the list is refilled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UnityEngine.EventSystems;

namespace GameUI
{
    /// <summary>
    /// 存档读档公用item 有两种情况 一种是游戏中的状态 一种是游戏未开始的状态  有两个按钮 两种不同的相应事件 这里做的是握连接
    /// 此脚本目前只用于存档读档界面
    /// </summary>
    public class LoadOrSaveGameTemp : ButtonClickBase
    {
        #region transform
        //只存脚本中需要操作的组件
        //1.基本 图片及文字组件
        private Transform imgSelectBG;
        private Image imgSelectBG_Img;
        //默认情况
        private Image imgNormal;
        //文本
        private Text txtName;
        private Text txtTime;
        //三种资源数量
        private Transform day;
        private Text dayTxtAmount;
        private Transform people;
        private Text peopleTxtAmount;
        private Transform food;
        private Text foodTxtAmount;

        private Transform building;
        private Text buildingTxtAmount;
        #endregion

        /// <summary>
        /// Public so that the owning list can read the slot's enable flag when it decides whether a
        /// save would overwrite.
        /// </summary>
        public SaveInfo _loadOrSaveGameData;
        private Transform transContent;
        private Action<int> _operationGameDataCallBack;
        private Action<int> _selectItemCallBack;
        /// <summary>
        /// Set by the first click and cleared by HideOtherBg or HidePage. Only a repeat click on
        /// the same slot, with no other slot chosen in between, reaches the operation callback.
        /// </summary>
        private bool isArmed;
        protected override void BindGameObject()
        {
            base.BindGameObject();
            #region 获取组件
            imgNormal = Bind<Image>(transform, "ImgNormalBG");
            transContent = Bind<Transform>(transform, "Content");
            imgSelectBG = Bind<Transform>(transContent, "ImgSelectBG");
            imgSelectBG_Img = Bind<Image>(imgSelectBG);
            txtName = Bind<Text>(transform, "TxtName");
            txtTime = Bind<Text>(transform, "TxtTime");
            day = Bind<Transform>(transContent, "Day");
            dayTxtAmount = Bind<Text>(day, "TxtAmount");
            people = Bind<Transform>(transContent, "People");
            peopleTxtAmount = Bind<Text>(people, "TxtAmount"); 
            food = Bind<Transform>(transContent, "Food");
            foodTxtAmount = Bind<Text>(food, "TxtAmount");
            building = Bind<Transform>(transContent, "Building");
            buildingTxtAmount = Bind<Text>(building, "TxtAmount");
            btnSelect= Bind<Button>(transContent,"BtnSelect");
            #endregion
        }
        protected override void EventBind()
        {
            base.EventBind();
            btnSelect.onClick.AddListener(BtnSelectClick);
            btnSelect.onClick.AddListener(ButtonClickAudio);
        }
        protected override void EventRemove()
        {
            base.EventRemove();
            btnSelect.onClick.RemoveAllListeners();
        }
        private void BtnSelectClick()
        {
            // A scale of 1.1 and the enabled image mark the slot as selected. HideOtherBg and
            // HidePage return both to normal.
            transContent.localScale = Vector3.one * 1.1f;
            imgSelectBG_Img.enabled = true;
            // Subtracting one maps sibling position to save index, matching SaveGameData, which
            // counts one extra child under the same content. The first slot, at sibling index 1,
            // reports index 0.
            int index = transform.GetSiblingIndex() - 1;
            if(UISingletonBase<GameUIManager>.Instance.gameState == GameState.Login)
            {
                if(_selectItemCallBack != null)
                {
                    Utils.DebugMessage("选择当前存档进行读取");
                    _selectItemCallBack(index);
                }
                // Two-click pattern: the first click only selects (isArmed is still false), a
                // second click on the same item runs the load or save callback.
                if (isArmed)
                {
                    Utils.DebugMessage("读档！");
                    _operationGameDataCallBack(index);
                }
            }
            else if(UISingletonBase<GameUIManager>.Instance.gameState == GameState.Game)
            {
                Utils.DebugMessage("选择当前存档进行进行覆盖存档");
                _selectItemCallBack(index);
                if (isArmed)
                {
                    Utils.DebugMessage("存档！");
                    _operationGameDataCallBack(index);
                }
            }
            // Arming comes after the callbacks, so the first click only selects. The owner's
            // select callback resets only a different, previously chosen slot, never this one.
            if(!isArmed)
            {
                isArmed = true;
            }
        }

        private void ResetArmedTag()
        {
            isArmed = false;
        }

        public void HideOtherBg()
        {
            transContent.localScale = Vector3.one;
            imgSelectBG_Img.enabled = false;
            ResetArmedTag();
        }

        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="data"></param>
        /// <param name="selectitemcallback"></param>
        /// <param name="operationgamedatacallback"></param>
        public void ShowPage(int index, SaveInfo data, Action<int> selectitemcallback, Action<int> operationgamedatacallback)
        {
            _selectItemCallBack = selectitemcallback;
            _operationGameDataCallBack = operationgamedatacallback;
            _loadOrSaveGameData = data;
            // This activates the highlight object, but its Image stays disabled after HidePage, so
            // the highlight appears only once the slot is clicked.
            imgSelectBG.gameObject.SetActive(true);
            // Empty slots keep the texts and counters that HidePage hid, and only carry the
            // callbacks, so they can still be clicked to save into.
            if (_loadOrSaveGameData.enable)
            {
                ShowSaveFileDetail(index, data);
            }
        }
        /// <summary>
        /// This overload only runs the base behaviour; slots are filled through the overload that
        /// takes a SaveInfo.
        /// </summary>
        public override void ShowPage(DataBase data)
        {
            //空数据
            base.ShowPage(data);
            return;
        }

        private void ShowSaveFileDetail(int index, SaveInfo data)
        {
            txtName.gameObject.SetActive(true);
            // Slot index 3 is labelled with the auto text. Other slots get the manual text with
            // the index appended, so index 0 reads as that text followed by 0.
            if (index == 3)
            {        
                txtName.text = ConfigManager.Instance.GetGameSaveOrLoadText(LoadSaveType.Auto.ToString());
            }
            else
            {
                txtName.text = ConfigManager.Instance.GetGameSaveOrLoadText(LoadSaveType.Manual.ToString()) + index;  
            }
            txtTime.gameObject.SetActive(true);
            txtTime.text = data.time.ToLongTimeString();
            day.gameObject.SetActive(true);
            dayTxtAmount.text = data.dayCount.ToString();
            people.gameObject.SetActive(true);
            peopleTxtAmount.text = data.survivorCount.ToString();
            food.gameObject.SetActive(true);
            foodTxtAmount.text = data.foodCount.ToString();
            building.gameObject.SetActive(true);
            buildingTxtAmount.text = data.buildCount.ToString();
        }

        public override void HidePage()
        {
            base.HidePage();
            // Undoes the selection as HideOtherBg does: the scale of transContent, the highlight
            // and the two-click flag.
            transContent.localScale = Vector3.one;
            imgSelectBG_Img.enabled = false;
            ResetArmedTag();
            // Hides every text and counter, so a slot reused for an empty entry shows none of the
            // previous save's details.
            txtName.gameObject.SetActive(false);
            txtTime.gameObject.SetActive(false);
            imgSelectBG.gameObject.SetActive(false);
            day.gameObject.SetActive(false);
            people.gameObject.SetActive(false);
            food.gameObject.SetActive(false);
            building.gameObject.SetActive(false);

        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        } 
    }
}
