//***************************

// 新版任务基类

//***************************

using System.Collections.Generic;
using System;
using UnityEngine;
using UIContent;

[Serializable]
public abstract class BaseMission : IRun
{
    //玩家执行任务中所能够选择的属性标签, 参数为成功率权重
    public enum MissionAttri
    {
        /// <summary>
        /// Attack through Scientist take the ints 0 to 4 and None is 5. FillResultAttri casts the
        /// main attribute straight to an int to choose the result icon, so reordering these members
        /// changes which icon shows.
        /// </summary>
        Attack = 0,
        Builder,
        Leader,
        Scavenger,
        Scientist,
        None,
    }

    //实际任务属性, value为对应任务标签的权重
    public struct ElementValue
    {
        public ElementValue(MissionElement element, int value)
        {
            Element = element;
            Value = value;
        }

        public MissionElement Element { get; private set; }
        public int Value { get; private set; }
    }

    public enum MissionElement
    {
        /// <summary>
        /// These are the keys of m_MissionElements. UpdateMissinAssessment writes them and
        /// TryGetMissionElementVar reads them back.
        /// </summary>
        NumNeedDay,         //天数
        DangerChance,       //危险
        RecruitChance,      //招募
        EquipChance,        //装备
        NumOutputFood,      //食物

        NumKillZombies,     //击杀僵尸

        NumAroundZombies,   //附近僵尸

        NumAddHappinessDay,//任务带来的快乐刷新
        NumSurvival,      //增加的生存人口，目前是callBackup
    }

    public enum MissionState
    {
        MissionState_Idle = 0,      //空闲
        MissionState_Begin,         //任务开始
        MissionState_Run,           //任务运行中
        MissionState_Calculate,     //任务结算
        MissionState_Cancel,        //任务取消
        MissionState_Finish,        //已经执行
    }

    //任务类型
    public enum MissionType
    {          
        /// <summary>
        /// A member without its own value counts up from the one before, so Recruit is 10003,
        /// AwayClear 10004, Scavenge 10005, Fortify 10006 and PostFarm 10007. Each int value is
        /// also ContentID for result text and the BuildMenuConfig item id that MapSquare looks up,
        /// so it must match those configs.
        /// </summary>
        MissionType_Scout = 10002,
        MissionType_Recruit,
        MissionType_AwayClear,
        MissionType_Scavenge,
        MissionType_Fortify,
        MissionType_PostFarm,
        MissionType_PostGuard = 10009,
        MissionType_PostChurch = 10020,
        MissionType_PostBar = 10022,
        MissionType_Hospital = 10023,
        MissionType_Lab = 10021,
        MissionType_Train = 10008,
        MissionType_Build = 10010,

        MissionType_RebuildAirport = 10060,
        MissionType_NoteBookResarch = 10070,
        MissionType_VirusResearch = 10071,
        MissionType_MotherNestScout = 10072,
        MissionType_DestroyMotherNest = 10073,
        MissionType_Constitution = 10080,

    };

    /// <summary>
    /// This is the default cap for m_MaxExecutorCount when the constructor gets no third argument.
    /// AddExecutor turns a player away once the list holds this many.
    /// </summary>
    public const int MaxExecutorCount = 10;
    /// <summary>
    /// TryGetMissionElementVar returns this only when no element has been stored at all.
    /// </summary>
    public const int NullElementCode = -1;
    /// <summary>
    /// The executor list starts as null; EditExecutorList and AddExecutor create it on first use,
    /// and other readers check it with Tools.IsListNullOrEmpty. A new mission starts Idle, which is
    /// the only state CanBegin accepts.
    /// </summary>
    public BaseMission(MissionType type,MissionAttri attri,int maxExecutor = MaxExecutorCount)
    {
        m_isSuccess = false;
        m_MaxExecutorCount = maxExecutor;
        m_Type = type;
        m_MainAttri = attri;

        m_State = MissionState.MissionState_Idle;
        m_MissionElements = new Dictionary<MissionElement, int>();
        m_ResultData = new FormData(ShowType.Mission);
    }

    public int m_ID { get; protected set; }
    //需要的天数
    public int m_iNeedDays { get; set; }
    public int m_MaxExecutorCount { get; protected set; }

    //该任务出发地区域是否失去
    public bool LostThisSquare
    {
        get { return lostThisSqure; }
        // Setting true hands the mission to GameManager.TryMoveRunObjToNext before the flag is
        // stored. Run then sees the flag and aborts with branch 2. Setting false only stores the
        // flag.
        set
        {
            if (value == true)
            {
                GameManager.GetGameManager().TryMoveRunObjToNext(this);
            }
            lostThisSqure = value;
        }
    }
    //是否任务已丢失（且不会再有任务结果，因为失败会产生结果）
    private bool lostThisSqure = false;
    //deny execute reason
    public string m_executeDeniedReason { get; protected set; }
    public bool m_isSuccess;
    public MissionType m_Type { get; protected set; }
    public MissionState m_State { get; set; }
    public MissionAttri m_MainAttri { get; protected set; }
    public MapSquare m_Square { get; protected set; }
    public BuildMenuItem m_MissionTemplate { get; protected set; }
    public List<Player> m_Executors { get; protected set; }
    //编辑执行者时，存储编辑的任务执行者
    protected List<Player> m_EditExecutors;
    /// <summary>
    /// DisposeResultForm fills this form's text and attribute rows and binds its confirm callback
    /// to FinishMission. PushMissionOverMsg sends it to the UI.
    /// </summary>
    public FormData m_ResultData { get; protected set; }

    /// <summary>
    /// This is the mission type as an int, e.g. 10005 for Scavenge. DisposeResultForm uses it as
    /// the default content ID for result text.
    /// </summary>
    protected int ContentID { get { return (int)m_Type;} }
    

    protected Dictionary<MissionElement, int> m_MissionElements;
    /// <summary>
    /// MissionCancel checks this only when its bCheck argument is true.
    /// </summary>
    public virtual bool CanCancel { get { return true; } }

    public void SetMapSquare(MapSquare mapSquare)
    {
        m_Square = mapSquare;
    }
    public void SetMissionTemplate(BuildMenuItem buildMenu)
    {
        m_MissionTemplate = buildMenu;
    }

    /// <summary>
    /// 任务执行人员是否可以进行变更
    /// </summary>
    public virtual bool CanEditExecutor
    {
        get
        {
            return m_State == MissionState.MissionState_Idle || m_State == MissionState.MissionState_Begin;
        }
    }
    /// <summary>
    /// 更新任务执行人员，根据任务状态开放相关的权限，默认已准备但未开启的情况为可变更
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public virtual ErrorCode EditExecutorList(Player player)
    {
        // Toggles the player in or out of m_Executors. m_EditExecutors keeps the players touched
        // since the last confirm so ExecutorEditCancel can undo them. An add or a removal is
        // recorded, and touching a recorded player again takes it off the record.
        if (!CanEditExecutor)
        {
            return ErrorCode.ErrorCode_CouldNotUpdateExecutor;
        }
        if (player == null)
        {
            return ErrorCode.ErrorCode_NoneExecutor;
        }

        if(null == m_Executors)
        {
            m_Executors = new List<Player>();
        }
        
        // Removal passes isFighting false, so emptying the list while editing never calls
        // TryMoveRunObjToNext.
        var errCode = m_Executors.Contains(player) ? RemoveExecutor(player, false) : AddExecutor(player);

        //存储编辑结果
        if (m_EditExecutors == null)
        {
            m_EditExecutors = new List<Player>();
        }
        if (!m_EditExecutors.Contains(player))
        {
            if (errCode == ErrorCode.ErrorCode_Add_Success || errCode == ErrorCode.ErrorCode_Remove_Success)
            {
                m_EditExecutors.Add(player);
            }
        }
        else
        {
            m_EditExecutors.Remove(player);
        }

        return errCode;
    }

    /// <summary>
    /// Once the cap is reached this fails with MissonMaxExecutor and shows a popup built from
    /// m_MissionTemplate.name, which needs the template to be set. Below the cap, the player joins
    /// only when AssignMission accepts this mission; a refusal is logged and leaves the list
    /// unchanged.
    /// </summary>
    public virtual ErrorCode AddExecutor(Player player)
    {
        if (null == m_Executors)
        {
            m_Executors = new List<Player>();
        }

        if (m_Executors.Count >= m_MaxExecutorCount)
        {
            string str0 = ConfigManager.Instance.GetGamePopTipMessageText(0, m_MissionTemplate.name, m_MaxExecutorCount.ToString());
            GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_PopMessage, new PopMessageEvent(str0));

            return ErrorCode.ErrorCode_MissonMaxExecutor;
        }


        if (player.AssignMission(this))
        {
            m_Executors.Add(player);
            GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo);

            return ErrorCode.ErrorCode_Add_Success;
        }

        Tools.Log("警告：尝试给一个安排过任务的角色 安排新任务，操作被拒绝");
        return ErrorCode.ErrorCode_CouldNotUpdateExecutor;
    }

    /// <summary>
    /// Returns NoneExecutor if the list is null or empty. Otherwise ReleaseMission runs on the
    /// player whether or not Remove found it there. With isFighting true, the removal that empties
    /// the list passes the mission to TryMoveRunObjToNext.
    /// </summary>
    public virtual ErrorCode RemoveExecutor(Player player, bool isFighting)
    {
        if(Tools.IsListNullOrEmpty<Player>(m_Executors))
        {
            return ErrorCode.ErrorCode_NoneExecutor;
        }

        m_Executors.Remove(player);
        player.ReleaseMission();

        if(isFighting == true && m_Executors.Count==0)
        {
            GameManager.GetGameManager().TryMoveRunObjToNext(this);
        }

        GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo);

        return ErrorCode.ErrorCode_Remove_Success;

    }

    //确认变更执行者
    public void ExecutorsEditAffirm()
    {
        // Confirming an empty list cancels the mission with bCheck false, so CanCancel is not
        // consulted. A mission past Idle announces SetTask at its square again; an Idle one has
        // not begun, so no map event is sent. The record is cleared afterwards, which makes the
        // confirmed edits permanent because ExecutorEditCancel then has nothing to undo.
        if (Tools.IsListNullOrEmpty(m_Executors))
        {
            MissionCancel(false);//判断是否可取消任务应该由编辑执行人的菜单项判断，而不随意取消任务
        }
        else if(m_State != MissionState.MissionState_Idle)
        {
            //Type = 1 安排执行
            MapPositionEventDispatch(EventId.SetTask);
        }
        //清空编辑执行者
        if (false == Tools.IsListNullOrEmpty(m_EditExecutors))
            m_EditExecutors.Clear();
    }

    //撤销编辑执行者
    public virtual void ExecutorEditCancel()
    {
        // The record holds only players whose membership was toggled an odd number of times.
        // Flipping each one back therefore restores the list as of the last confirm. A recorded
        // player missing from m_Executors was removed during editing and is reassigned. A recorded
        // player still present was added and is now released and removed.
        if (Tools.IsListNullOrEmpty(m_EditExecutors))
        {
            return;
        }
        Player player = null;
        for (int i = 0; i < m_EditExecutors.Count; i++)
        {
            player = m_EditExecutors[i];
            if (false == m_Executors.Contains(player))
            {//编辑中被移除的执行者重新加入任务
                if (player.AssignMission(this))
                {

                    m_Executors.Add(player);
                }
                else
                { //接受失败 error
                    Tools.LogError("错误：编辑执行者接受任务失败");
                }
            }
            else
            {//如果原任务人员中有编辑执行人员，则取消任务
                player.ReleaseMission();
                m_Executors.Remove(player);
            }
        }
        m_EditExecutors.Clear();
        GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo);
    }

    /// <summary>
    /// The checks run in order and the first hit fails: no square, then a zombie group on the
    /// square, then no idle player, then a group strike. The no-square case returns without
    /// touching m_executeDeniedReason, so it keeps any earlier text. On success the same property
    /// holds the template's executeDoc, or a placeholder naming the type.
    /// </summary>
    public virtual bool CanExecute()
    {
        if (m_Square == null)
        {
            return false;
        }
        if (m_Square.IsZombiesGroup == true)
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Error_Square_ZombiesGroup);
            return false;
        }
        if (GameManager.GetPlayerManager().GetIdlePlayer().Count <= 0)
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Error_TaskExecute_Empty);
            return false;
        }
        if (GameManager.GetMissionManager().GroupStrike == true)
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_GroupStrike);
            return false;
        }
        m_executeDeniedReason = m_MissionTemplate != null ? m_MissionTemplate.executeDoc : string.Format("任务允许执行,但是没有执行说明信息 {0}", m_Type.ToString());

        return true;
    }

    public virtual bool CanBegin()
    {
        // Only an Idle mission with at least one executor can begin. An empty list also pops up
        // config message 1.
        if (m_State != MissionState.MissionState_Idle)
        {
            Tools.LogWarning(string.Format("错误：任务状态异常 {0}，无法正常开启", m_State.ToString()));
            return false;
        }
        if (Tools.IsListNullOrEmpty(m_Executors))
        {
            string strError0 = ConfigManager.Instance.GetGamePopTipMessageText(1, "1");
            GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_PopMessage, new PopMessageEvent(strError0));

            Tools.Log("错误警告：任务的执行者不能为空");
            return false;
        }

        return true;
    }
    
    public virtual void MissionBegin()
    {
        if (false == CanBegin())
        {
            return;
        }

        // Linking the square to this mission lets MapSquare.IsZombiesGroup push it on through
        // TryMoveRunObjToNext. OnMissionOver clears the link and undoes the registration below.
        m_Square.m_currentMission = this;
        m_State = MissionState.MissionState_Begin;

        MapPositionEventDispatch(EventId.SetTask);
        GameManager.GetMissionManager().AddMission(this);

        // 数数用
        TDGAMission.OnBegin(m_MissionTemplate.name);

    }
    
    /// <summary>
    /// Returns true when this call ended the mission, by abort or by settlement, and false while it
    /// keeps running. The first call after MissionBegin moves the state from Begin to Run.
    /// </summary>
    public virtual bool Run(int day)
    {
        if (m_State == MissionState.MissionState_Begin)
        {
            m_State = MissionState.MissionState_Run;
        }
        if (m_Square == null)
        {
            Tools.LogError("错误：任务区域不能为空");
            return false;
        }
        // The abort checks run in priority order: an empty executor list gives branch 0, a zombie
        // group gives branch 1 and a lost square gives branch 2. The first match picks the branch.
        // The result text is looked up under content ID 44444 with that branch, not under
        // ContentID.
        if (Tools.IsListNullOrEmpty(m_Executors) || m_Square.IsZombiesGroup || LostThisSquare)
        {
            string strError = string.Empty;
            if (Tools.IsListNullOrEmpty(m_Executors))
            {
                strError = "无人继续执行任务：任务中止 {0}";
                _BranchID = 0;
            }
            else if (m_Square.IsZombiesGroup)
            {
                strError = "遭遇僵尸群：任务中止 {0}";
                _BranchID = 1;
            }
            else if (LostThisSquare == true)
            {
                strError = "区域丢失:任务中止 {0}";
                _BranchID = 2;
            }

            Tools.Log(string.Format(strError, m_Type.ToString()));
            DisposeResultForm(44444,_BranchID);
            m_State = MissionState.MissionState_Cancel;
            m_isSuccess = false;
            PushMissionOverMsg();
            return true;
        }

        // The day count drops before the state check, so a mission that is not in Run still loses
        // a day each call. With m_iNeedDays at 2, the first Run leaves 1 and returns false, and
        // the second reaches 0 and settles.
        if (--m_iNeedDays <= 0)
        {
            if (m_State != MissionState.MissionState_Run)
            {
                Tools.Log("任务已经结束运行，不再进行结算");
                return false;
            }
            MissionCalculate();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Passing bCheck false skips CanCancel. OnMissionOver then overwrites the Cancel state with
    /// Finish, releases the executors and unregisters the mission, so afterwards m_State reads
    /// Finish and m_isSuccess reads false.
    /// </summary>
    public virtual void MissionCancel(bool bCheck = true)
    {
        if (bCheck && !CanCancel)
        {
            return;
        }

        m_State = MissionState.MissionState_Cancel;
        m_isSuccess = false;
        OnMissionOver();

        MapPositionEventDispatch(EventId.CancelTask);
        GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo);
    }

    protected virtual void MissionCalculate()
    {
        // Settlement goes ahead only from the Run state. Any other state logs and returns with the
        // state unchanged.
        if (m_State == MissionState.MissionState_Run)
        {
            m_State = MissionState.MissionState_Calculate;
        }
        else
        {
            Tools.Log("状态异常");
            return;
        }

        if (m_Square == null)
        {
            GuiLog.Log(string.Format("错误：任务结算时发现所出区域为空,{0}" ,m_Type.ToString()));
            return;
        }

        // OnMissionCalculate runs first so the subclass can set m_isSuccess and fill m_ResultData
        // before the form is built and shown. The success counter reads m_isSuccess only after
        // that.
        OnMissionCalculate();
        DisposeResultForm();
        PushMissionOverMsg();

        if (m_isSuccess)
        {
            GameData.ComplatedMissionCount++;
        }
    }
    protected abstract void MissionAssessment(); //首先检查执行任务的人的属性，和地图上的数据，存储其他需要用到的数据给到计算的时候直接使用。
    //核心玩法01，10-5-14更新
    protected abstract void OnMissionCalculate();  //这个地方要根据执行者的属性加成来计算任务的结果，根据节点数据做好数据的预处理，数据量可能会比较庞大，见代码

    /// <summary>
    /// 结算任务后点击结果窗口确定的执行逻辑
    /// </summary>
    public virtual void FinishMission()
    {
        // Executors are released and the mission is unregistered before GoNext advances the game.
        OnMissionOver();
        Finish();
    }

    protected void OnMissionOver()
    {
        // m_Square is dereferenced without a check, so SetMapSquare must have been called. Null
        // entries in the executor list are skipped and the list is emptied.
        m_State = MissionState.MissionState_Finish;

        if (Tools.IsListNullOrEmpty(m_Executors) == false)
        {
            for (int i = 0; i < m_Executors.Count; ++i)
            {
                if (m_Executors[i] == null)
                {
                    continue;
                }
                m_Executors[i].ReleaseMission();
            }
            m_Executors.Clear();
        }
        m_Square.m_currentMission = null;
        GameManager.GetMissionManager().RemoveMission(this);
    }

    protected void MapPositionEventDispatch(EventId eID)
    {
        //post event
        int PosX; int PosY=-1;
        // The square is converted to map grid coordinates so the map event lands on its cell.
        GameManager.GetMapSquareManager().GetSquaresPos(m_Square, out PosX, out PosY);
        MapEventManager.Instance.Dispatch(eID, PosX, PosY);
    }

    protected virtual void PushMissionOverMsg()
    {
        // This sends the result form to the UI, then focuses the map on the square and clears its
        // task marker. Both callers, Run's abort path and MissionCalculate, fill m_ResultData
        // through DisposeResultForm first.
        GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MissionEnd, new MissionEndEvent(m_ResultData));
        GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo);

        int PosX, PosY;
        GameManager.GetMapSquareManager().GetSquaresPos(m_Square, out PosX, out PosY);
        MapEventManager.Instance.Dispatch(EventId.MoveFocus, PosX, PosY);
        MapEventManager.Instance.Dispatch(EventId.CancelTask, PosX, PosY);
    }

    public void UpdateMissinAssessment(ElementValue e)
    {
        // The pair is stored here and then written again by the key/value overload, so the net
        // effect is one upsert.
        if (m_MissionElements.ContainsKey(e.Element))
        {
            m_MissionElements[e.Element] = e.Value;
        }
        else
        {
            m_MissionElements.Add(e.Element, e.Value);
        }

        UpdateMissinAssessment(e.Element, e.Value);
    }

    public void UpdateMissinAssessment(MissionElement key, int value)
    {
        // This adds the key or replaces its earlier value; it does not check the value.
        if (m_MissionElements.ContainsKey(key))
        {
            m_MissionElements[key] = value;
        }
        else
        {
            m_MissionElements.Add(key, value);
        }
    }

    public int TryGetMissionElementVar(MissionElement element)
    {
        int ret = NullElementCode;
        // NullElementCode is returned only when nothing has been stored. When other elements exist
        // but this one does not, TryGetValue resets ret to 0, so the caller gets 0 rather than -1.
        if (null == m_MissionElements || 0 == m_MissionElements.Count)
        {
            return ret;
        }
        m_MissionElements.TryGetValue(element, out ret);
        return ret;
    }

    /// <summary>
    /// DisposeResultForm uses this text branch when no branch is passed. Run's abort path sets it
    /// to 0, 1 or 2.
    /// </summary>
    protected virtual int _BranchID { get; set; }
    public virtual List<ElementValue> GetMissionAssessment()
    {
        // The assessment is refreshed only while executors can still be edited (Idle or Begin).
        // The base returns an empty list either way.
        if(CanEditExecutor)
        {
            MissionAssessment();
        }

        var assessment = new List<ElementValue>();
        return assessment;
    }

    /// <summary>
    /// 表单信息生成
    /// </summary>
    /// <param name="contentID"></param>
    /// <param name="branchID"></param>
    protected virtual void DisposeResultForm(int contentID = -1, int branchID = -1)
    {
        // A negative argument falls back to the mission's defaults. A Scavenge mission called with
        // no arguments looks up content 10005 with the current _BranchID. Missing text is replaced
        // by a placeholder, so the form always gets a title and a body.
        if (contentID < 0) contentID = ContentID;
        if (branchID < 0) branchID = _BranchID;
        var textData = ConfigManager.Instance.GetBranchShowText(contentID,branchID);
        if (textData == null)
        {
            textData = new ShowTextItem();
            textData.title = string.Format("未找到指定配置文本,type = {0}", m_Type);
            textData.content = string.Format("没有找到符合要求的文本配置 CID = {0},BID = {1}", contentID, branchID);
        }
        m_ResultData.FillShowText(textData, m_Square);
        //绑定任务后续按钮事件
        m_ResultData.m_YesOrNoBackCall = (b) =>{
            // The callback ignores its bool, so either answer finishes the mission.
            FinishMission();
        };
        FillResultAttri();
    }

    protected virtual void FillResultAttri()
    {
        // Happiness can lose 5 each for any death, for any injury when the roll passes 50, and for
        // any lost square.
        int happinessDeltaValue = 0;
        if (m_ResultData.m_DeathPlayers.Count > 0)
        {
            m_ResultData.UpdateAttriItem(AttriType.Death, m_ResultData.m_DeathPlayers.Count);
            happinessDeltaValue -= 5;
        }
        if (m_ResultData.m_InjuredPlayers.Count > 0)
        {
            m_ResultData.UpdateAttriItem(AttriType.Injured, m_ResultData.m_InjuredPlayers.Count);
            // Random.Range with ints excludes 100, so the roll is 0 to 99 and 49 of the 100 values
            // pass the test.
            int rand = UnityEngine.Random.Range(0, 100);
            if (rand > 50)
            {
                happinessDeltaValue -= 5;
            }
        }
        if (m_ResultData.m_RecruitPlayers.Count > 0)
        {
            m_ResultData.UpdateAttriItem(AttriType.Population, m_ResultData.m_RecruitPlayers.Count);
        }
        if (m_ResultData.m_GotEquips.Count > 0)
        {
            m_ResultData.UpdateAttriItem(AttriType.Equip, m_ResultData.m_GotEquips.Count);
        }
        if (m_ResultData.m_LostEquips.Count > 0)
        {
            m_ResultData.UpdateAttriItem(AttriType.Equip, -m_ResultData.m_LostEquips.Count);
        }
        if (!Tools.IsListNullOrEmpty(m_ResultData.m_Square))
        {
            m_ResultData.UpdateAttriItem(AttriType.Building, m_ResultData.m_Square.Count);
        }
        if (!Tools.IsListNullOrEmpty(m_ResultData.m_Lossquare))
        {
            m_ResultData.UpdateAttriItem(AttriType.Building, -m_ResultData.m_Lossquare.Count);
            happinessDeltaValue -= 5;
        }

        //happiness
        happinessDeltaValue = Mathf.Clamp(happinessDeltaValue, -5, 5);
        // The summed penalty lies between -15 and 0, and the clamp limits it to -5. Deaths plus a
        // lost square give -10, which becomes -5. Nothing here makes the change positive.
        if (0 != happinessDeltaValue)
            GameData.UpdateHappiness(happinessDeltaValue);

        //icon resource id
        m_ResultData.m_ShowImgID = (int)m_MainAttri;
        // A set main attribute uses its own value, 0 to 4. None gives 4 for every type except
        // Scout, which gets 5.
        if (m_MainAttri != MissionAttri.None)
        {
            m_ResultData.m_ShowImgID = (int)m_MainAttri;
        }
        else if (m_Type != MissionType.MissionType_Scout)
        {
            m_ResultData.m_ShowImgID = 4;
        }
        else
        {
            m_ResultData.m_ShowImgID = 5;
        }
    }

    /// <summary>
    /// This only advances the game manager; FinishMission releases the executors before calling it.
    /// </summary>
    public void Finish()
    {
        GameManager.GetGameManager().GoNext();
    }
}
