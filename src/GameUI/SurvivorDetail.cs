/*
 * List page that shows either all survivors or the equipment of one survivor, depending on the
 * DataType passed to ShowPage. In survivor mode it gets player data from SurvivorDetailContent,
 * orders the players by state, fills pooled SurvivorTempDetail rows and selects the first one,
 * which opens SurvivorInformation for that player. The Equip button switches to equipment mode for
 * the selected player. Rows in that mode report wear and remove requests through PalyerEquipEdit,
 * which changes the player's equipment and rebuilds the list. Closing from equipment mode either
 * goes back to the survivor list or closes the page outright.
 */
using UnityEngine.UI;
using UIContent;
using UnityEngine;
using System.Collections.Generic;

namespace GameUI
{
    /// <summary>
    /// 幸存者详情页面
    /// </summary>
    public class SurvivorDetail : UIBehaviour
    {
        #region 变量命名
        //上
        GameObject SurvivorTempPrefab;                          //幸存者临时对象
        /// <summary>
        /// survivorContent is the scroll content that new rows are parented to; its Temp child is
        /// the row template.
        /// </summary>
        Transform leftContent, survivorContent;                 //上
        Button btnEquip;                                        //下
        Image imgSurvivorTag, imgEquipTag;
        ScrollRect scrollRect;                                  //滚动条

        /// <summary>
        /// Created in CreatContent with this page as argument; it supplies both the survivor data
        /// and the equipment data.
        /// </summary>
        private SurvivorDetailContent _content;                 //数据获取

        /// <summary>
        /// Set from each ShowPage's data. When true in equipment mode, closing hides the page and
        /// runs _refreshSurvivorsCallBack instead of going back to the survivor list; it also keeps
        /// SurvivorInformation open on hide.
        /// </summary>
        private bool _isDirectClose;
        /// <summary>
        /// Decides which list the rows show and how the Equip and Close buttons behave.
        /// </summary>
        private DataType _dataType;
        private System.Action _refreshSurvivorsCallBack;
        /// <summary>
        /// Row pool. It only grows, and rows beyond the current count stay hidden after ResetItems.
        /// </summary>
        public List<SurvivorTempDetail> listItems = new List<SurvivorTempDetail>();                          //整理好的ui物体
        /// <summary>
        /// The highlighted row in either mode; ShowPage clears it.
        /// </summary>
        SurvivorTempDetail currentItem;
        private SurvivorData _survivorDetailData;               //幸存者的数据
        /// <summary>
        /// Assigned only in SetCurrentPlayer; it is the player whose equipment the Equip button
        /// opens.
        /// </summary>
        private Player _selectedPlayer;
        private List<Player> listPlayers = new List<Player>();                                              //整理之后的玩家

        private EquipData _equipDetailData;                     //装备的数据
        private List<Equip> listEquips = new List<Equip>();                                                  //整理之后的装备
        /// <summary>
        /// The equipment whose row should be highlighted when the rows are rebuilt;
        /// CteatSurvivorTemp matches it by id.
        /// </summary>
        Equip currentEquip;
        #endregion

        #region 绑定及数据
        /// <summary>
        /// 绑定物体，将获取到的物体引用到对应位置。
        /// </summary>
        protected override void BindGameObject()
        {
            base.BindGameObject();
            // The close button is bound here, and BtnCloseClick decides what closing does.
            btnClose = Bind<Button>(iu, "BtnClose");
            //上
            //左
            leftContent = Bind<Transform>(iu, "LeftContent");
            scrollRect = Bind<ScrollRect>(leftContent, "Sivivor/ScrollRect");
            survivorContent = Bind<Transform>(leftContent, "Sivivor/ScrollRect/Mask/Content");
            SurvivorTempPrefab = Bind<Transform>(survivorContent, "Temp").gameObject;

            //下
            btnEquip = Bind<Button>(iu, "BtnEquip");
            imgSurvivorTag = Bind<Image>(iu, "ImgSurvivorTag");
            imgEquipTag = Bind<Image>(iu, "ImgEquipTag");
        }

        protected override void InitData()
        {
            base.InitData();
            Bind<Text>(iu, "TxtTag").text = ConfigManager.Instance.GetGameUIPageNameText(UIPage.SurvivorDetail.ToString());
        }

        protected override void CreatContent()
        {
            _content = new SurvivorDetailContent(this);
        }
        #endregion

        #region 事件绑定及解绑
        /// <summary>
        /// 事件绑定
        /// </summary>
        protected override void EventBind()
        {
            base.EventBind();
            btnEquip.onClick.AddListener(BtnEquipClick);
            btnEquip.onClick.AddListener(ButtonClickAudio);
        }
        /// <summary>
        /// 事件解绑
        /// </summary>
        protected override void EventRemove()
        {
            base.EventRemove();
            btnEquip.onClick.RemoveAllListeners();
        }
        #endregion

        #region 下部按钮
        /// <summary>
        /// 下部装备按钮被点击后触发的事件
        /// </summary>
        private void BtnEquipClick()
        {
            // Equip does nothing if the page is already in equipment mode or if no survivor was
            // ever selected, for example when the survivor list was empty.
            if (_dataType == DataType.EQUIP)  //当前界面是装备界面
            {
                Utils.DebugMessage("已经是装备界面了！");
                return;
            }
            if (_selectedPlayer == null) //当前界面玩家数据为空
            {
                Utils.DebugMessage("装备界面玩家为空！");
                return;
            }
            // Players in the Execute, Injured or Death state cannot have their equipment edited; a
            // pop-up message event is sent instead.
            if (_selectedPlayer.m_State == Player.PlayerState.PlayerState_Execute || _selectedPlayer.m_State == Player.PlayerState.PlayerState_Injured || _selectedPlayer.m_State == Player.PlayerState.PlayerState_Death)
            {
                UIEventCenter.Instance.EventSend(UIEventID.UIEventID_PopMessage, new PopMessageEvent("该玩家处于特殊状态，不能编辑装备！",1f));

                return;
            }

            //切换至装备详情
            ShowPage(new SurvivorDetailData(DataType.EQUIP, _selectedPlayer));
        }
        #endregion


        #region 退出按钮 
        /// <summary>
        /// 重写退出的方式
        /// </summary>
        protected override void BtnCloseClick()
        {
            // From equipment mode, a direct close hides the page and runs the refresh callback,
            // and any other close goes back to the survivor list. From survivor mode, close simply
            // hides the page.
            if (_dataType == DataType.EQUIP)  //当前界面是装备界面.
            {
                if (_isDirectClose)
                {
                    UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SurvivorDetail, false);
                    // Relies on the data that set IsDirectClose having also supplied a callback.
                    _refreshSurvivorsCallBack();
                }
                else
                {
                    // Going back builds data with only the type, so _isDirectClose and the
                    // callback are replaced by whatever that data holds.
                    ShowPage(new SurvivorDetailData(DataType.SURVIVOR));
                }
            }
            else
            {
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SurvivorDetail, false);
            }
        }
        #endregion

        #region "幸存者"
        public override void ShowPage(DataBase data)
        {
            SurvivorDetailData DetailData = data as SurvivorDetailData;
            // Data that is not a SurvivorDetailData, including null, leaves the page unchanged.
            if (DetailData == null)
            {
                return;
            }

            //将摆正位置定义为0
            scrollRect.content.localPosition = Vector2.zero;
            // The callback and the close mode are replaced on every show, even when the new data
            // carries none.
            _refreshSurvivorsCallBack = DetailData.RefreshSurvivorsCallBack;
            // Clearing currentItem stops SetCurrentPlayer from treating the new first row as the
            // row already selected.
            currentItem = null;
            _isDirectClose = DetailData.IsDirectClose;
            _dataType = DetailData.DataType;
            if (_dataType == DataType.SURVIVOR)
            {
                imgEquipTag.enabled = false;
                imgSurvivorTag.enabled = true;
                InitSurvivorDetailData();
            }
            else
            {
                imgEquipTag.enabled = true;
                imgSurvivorTag.enabled = false;
                // Whatever GetFirstEquip returns becomes the current equipment, so its row is
                // highlighted when the rows are built.
                currentEquip = DetailData.Player.GetFirstEquip();
                InitEquipDetailData(DetailData.Player);
            }
            // The page root is activated last, after the rows are filled.
            iu.gameObject.SetActive(true);
        }      

        /// <summary>
        /// 初始化幸存者的数据.
        /// </summary>
        private void InitSurvivorDetailData()
        {
            // RequirSurvivorData is called again on every survivor-mode show.
            _survivorDetailData = _content.RequirSurvivorData();    //请求一个新的幸存者的数据，目标是将该数据存储到temps的父节点content上面.
            SortSurvivors();
            // Items are filled from listPlayers, so the count comes from it too.
            CteatSurvivorTemp(listPlayers.Count);
            // Must run after the rows are built, because it reads listItems[0].
            InitFirstSelect();

        }

        /// <summary>
        /// 将所有玩家按状态进行一次排序，放入 listPlayers
        /// </summary>
        private void SortSurvivors()
        {
            // Players are ordered by state: Normal or Idle, then Execute, then Injured, then Death.
            // Order within each group keeps the source order.
            listPlayers.Clear();
            int count = _survivorDetailData.players.Count;
            List<Player> normalList = new List<Player>();
            List<Player> executeList = new List<Player>();
            List<Player> injuredList = new List<Player>();
            List<Player> deathList = new List<Player>();
            // Players in any other state match no branch and are left out. For example, the states
            // [Death, Normal, Execute, Idle] give [Normal, Idle, Execute, Death].
            for (int i = 0; i < count; i++)
            {
                if (_survivorDetailData.players[i].m_State == Player.PlayerState.PlayerState_Normal || _survivorDetailData.players[i].m_State == Player.PlayerState.PlayerState_Idle)
                {
                    normalList.Add(_survivorDetailData.players[i]);
                }
                else if (_survivorDetailData.players[i].m_State == Player.PlayerState.PlayerState_Execute)
                {
                    executeList.Add(_survivorDetailData.players[i]);
                }
                else if (_survivorDetailData.players[i].m_State == Player.PlayerState.PlayerState_Injured)
                {
                    injuredList.Add(_survivorDetailData.players[i]);
                }
                else if (_survivorDetailData.players[i].m_State == Player.PlayerState.PlayerState_Death)
                {
                    deathList.Add(_survivorDetailData.players[i]);
                }
            }
            listPlayers.AddRange(normalList);
            listPlayers.AddRange(executeList);
            listPlayers.AddRange(injuredList);
            listPlayers.AddRange(deathList);

        }

        /// <summary>
        /// 进入界面后默认选中第一个.
        /// </summary>
        private void InitFirstSelect()
        {
            // Selecting the first entry also opens the information page for that player. With no
            // survivor listed there is nothing to select.
            if (listPlayers.Count == 0)
            {
                return;
            }
            // After CteatSurvivorTemp, listItems[0] holds the first player in sorted order.
            SetCurrentPlayer(listItems[0]);
            if(currentItem==null)
            {
                return;
            }
            // SetCurrentPlayer only releases the previous highlight, so the first row is
            // highlighted here.
            currentItem.ShowSelect();
           
        }

        /// <summary>
        /// This func are used to set the current Item of survivor ,when one of the items are selected.
        /// </summary>
        /// <param name="item"></param>
        private void SetCurrentPlayer(SurvivorTempDetail item)
        {
            // Picking the same row again does nothing, so SurvivorInformation is not reopened.
            if (item == currentItem)
            {
                Utils.DebugMessage("操作同一个幸存者！");
                return;
            }
            if (currentItem != null)  //取消之前的选中 .
            {
                currentItem.ReleaseSelect();
            }
            currentItem = item;
            // The row's _player is the player it was filled with; it becomes the target of the
            // Equip button.
            _selectedPlayer = currentItem._player;
            // Each new selection opens or refreshes SurvivorInformation with that player in
            // FORDETAIL mode.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SurvivorInformation, true, new SurvivorInformationData(_selectedPlayer, PageType.FORDETAIL));
            Utils.DebugMessage("生成右边人物");
        }
        #endregion

        #region 装备
        private void InitEquipDetailData(Player player)
        {
            // Equipment data is requested again on every call; PalyerEquipEdit relies on this to
            // rebuild the list after a change.
            _equipDetailData = _content.RequirEquipData();
            //设置当前玩家
            _equipDetailData.Player = player;
            // SortEquips reads _equipDetailData.Player, so the player must be set first.
            SortEquips();
            CteatSurvivorTemp(listEquips.Count);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SurvivorInformation, true, new SurvivorInformationData(_equipDetailData.Player, PageType.FORDETAIL));
        }

        private void SortEquips()
        {
            // Order: unused items first, then items used by this player, then items used by others
            // that this player can use, then the rest; source order is kept within each group. For
            // example, [A used by another player and unusable, B unused, C used by this player]
            // gives [B, C, A].
            listEquips.Clear();
            int count = _equipDetailData.equips.Count;
            List<Equip> noReferenceList = new List<Equip>();
            List<Equip> selfIsReferenceList = new List<Equip>();
            List<Equip> canUseList = new List<Equip>();
            List<Equip> unCanuseList = new List<Equip>();
            Equip euip;                                                    //　装备情况        
            for (int i = 0; i < count; i++)
            {
                euip = _equipDetailData.equips[i];
                if (euip.bIsUsed == false)
                {
                    noReferenceList.Add(euip);
                }
                else
                {
                    // Ownership is judged by comparing m_UserId with the player's id.
                    if (euip.m_UserId == _equipDetailData.Player.id)
                    {
                        selfIsReferenceList.Add(euip);
                    }
                    else
                    {
                        if (euip.CanUse(_equipDetailData.Player))
                        {
                            canUseList.Add(euip);
                        }
                        else
                        {
                            unCanuseList.Add(euip);
                        }
                    }
                }
            }
            listEquips.AddRange(noReferenceList);
            listEquips.AddRange(selfIsReferenceList);
            listEquips.AddRange(canUseList);
            listEquips.AddRange(unCanuseList);
        }

        /// <summary>
        /// 玩家回调
        /// </summary>
        /// <param name="item"></param>
        /// <param name="GetUpOrDown"></param>
        /// <returns></returns>
        public bool PalyerEquipEdit(SurvivorTempDetail item, EquipChange GetUpOrDown)
        {
            // The highlight moves to the calling row before the change is tried and stays there
            // even if the change fails; a wear request highlights the row and a remove request
            // clears it.
            Utils.DebugMessage("回调成功");
            if (currentItem != null) //取消之前的选中 .
            {
                currentItem.ReleaseSelect();
            }
            if (GetUpOrDown == EquipChange.GETUP)   //穿戴上
            {
                item.ShowSelect();
            }
            else                                    //解开然后返回
            {
                item.ReleaseSelect();
            }
            currentItem = item;
            bool result;
            if (GetUpOrDown == EquipChange.GETUP)
            {
                // On success the worn item becomes currentEquip and the list is rebuilt, so the
                // rows are re-sorted by the new equipment state and that item's row is highlighted
                // again.
                result = _equipDetailData.Player.AddEquip(currentItem._equip);              //方法只返回这个真假值
                if (result)
                {
                    currentEquip = currentItem._equip;
                    InitEquipDetailData(_equipDetailData.Player);
                    Utils.DebugMessage("穿戴装备成功");
                }
                else
                {
                    Utils.DebugMessage("穿戴装备失败");
                }
            }
            else
            {
                result = _equipDetailData.Player.RemoveEquip(currentItem._equip);
                if (result)
                {
                    // After a removal nothing is marked current, so no row is highlighted in the
                    // rebuilt list.
                    currentEquip = null;
                    InitEquipDetailData(_equipDetailData.Player);
                    Utils.DebugMessage("卸下装备成功");
                }
                else
                {
                    Utils.DebugMessage("卸下装备失败");
                }
            }
            // Only a successful change refreshes SurvivorInformation, with new player data and no
            // page type given.
            if (result)
            {
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SurvivorInformation, true, new SurvivorInformationData(_equipDetailData.Player));//只要是变化了，传递一个新的 playerDara
            }
            return result;

        }
        #endregion

        #region
        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="length"></param>
        public void CteatSurvivorTemp(int length)
        {
            // Every row is hidden first, then the first length rows are shown and filled; pooled
            // rows are reused, and new ones are cloned from the template only when the pool runs
            // short. For example, with 5 pooled rows, length 3 leaves rows 3 and 4 hidden, and
            // length 7 adds two rows.
            ResetItems();
            Utils.DebugMessage("幸存者数量" + length);
            for (int i = 0; i < length; i++)
            {
                if (listItems.Count > i)
                {
                    listItems[i].gameObject.SetActive(true);
                    // Survivor rows get SetCurrentPlayer as their callback; equipment rows get
                    // PalyerEquipEdit and the current player.
                    if (_dataType == DataType.SURVIVOR)
                    {
                        listItems[i].ShowPage(listPlayers[i], SetCurrentPlayer);
                    }
                    else
                    {
                        listItems[i].ShowPage(listEquips[i], PalyerEquipEdit, _equipDetailData.Player);
                        // The row whose equipment id matches currentEquip becomes the highlighted
                        // row, replacing any earlier highlight.
                        if (currentEquip != null && currentEquip.id == listEquips[i].id)
                        {
                            if (currentItem != null)  //取消之前的选中 .
                            {
                                currentItem.ReleaseSelect();
                            }
                            currentItem = listItems[i];
                            currentItem.ShowSelect();
                        }
                    }
                }
                else
                {
                    Transform trans = Utils.CreatNewGameObject(SurvivorTempPrefab, survivorContent);
                    // Reaching this branch means the pool holds exactly i rows, so the new row
                    // lands at index i and listItems[i] below is that row.
                    SurvivorTempDetail item = Bind<SurvivorTempDetail>(trans);
                    listItems.Add(item);
                    if (_dataType == DataType.SURVIVOR)
                    {
                        listItems[i].ShowPage(listPlayers[i], SetCurrentPlayer);
                    }
                    else
                    {
                        listItems[i].ShowPage(listEquips[i], PalyerEquipEdit, _equipDetailData.Player);
                        if (currentEquip != null && currentEquip.id == listEquips[i].id)
                        {
                            if (currentItem != null)  //取消之前的选中 .
                            {
                                currentItem.ReleaseSelect();
                            }
                            currentItem = listItems[i];
                            currentItem.ShowSelect();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重置Item
        /// </summary>
        private void ResetItems()
        {
            // Hides every pooled row, including those about to be reused.
            int length = listItems.Count;
            for (int i = 0; i < length; i++)
            {
                listItems[i].HidePage();
            }
        }
        #endregion

        #region 隐藏界面
        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
            // On a direct close SurvivorInformation stays open; otherwise it is closed along with
            // this page.
            if (!_isDirectClose)
            {
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SurvivorInformation, false);
            }

        }
        #endregion

    }
}
