/*
 * Runs one daily event. Run evaluates it through OnPlotCalculate. When something happened, it
 * fills the shared result form with the text for (m_ID, _BranchID) and sends it to the event UI;
 * otherwise it drops the plot from PlotManager. The form's yes/no callback hands control back:
 * FinishPlot unregisters the plot and asks GameManager to go to the next runner. ChoosePlot adds
 * one extra round: the first answer goes to ChooseCalculate, then a second form is shown whose
 * confirmation finishes the plot.
 */
using System;
using System.Collections.Generic;
using UIContent;
using UnityEngine;

/// <summary>
/// 剧情(随机事件)。Run 计算结果并把结果单发给事件界面, 玩家确认后 FinishPlot 继续下一个运行对象。
/// 结果文本按 (PlotID, _BranchID) 取得
/// </summary>
[Serializable]
public abstract class Plot : IRun
{
    //数值即分支文本的内容 id
    public enum PlotID
    {
        Nothing = 50000,
        /// <summary>
        /// Members count up by one from 50000, so BurningSun is 50001 and FindSource is 50025;
        /// inserting or reordering members shifts the text id of every later member.
        /// </summary>
        BurningSun,
        CropFailure,
        DogComing,
        GoodHarvest,
        JoinUS,
        TheLoneRanger,
        FirstMeet,
        GiveMeFive,
        HaveFun,
        NapalmBomb,
        SellAirplanePart,
        Dissatisfied,
        FoodSteal,
        GroupStrike,
        Murder,
        Suicide,
        Starve,
        Occupation,
        Constitution,
        NeedMoreBuilder,
        ReadyForRebuildAirport,
        MoreHospitalToResearch,
        MoreSerumToResearch,
        ReadyForVirusResearch,
        FindSource,
    }

    public enum PlotState
    {
        Idle,
        End,
    }

    public PlotID m_ID { get; private set; }
    //冷却天数
    public int m_CD;
    /// <summary>
    /// Set to End as soon as the plot runs, and PlotManager.GetRuns only hands out plots that are
    /// still Idle, so a plot runs at most once.
    /// </summary>
    public PlotState m_State;
    public FormData m_ResultData { get; protected set; }
    protected int _BranchID { get; set; }

    //No: 剧情编号, 没有用到
    public Plot(int No, PlotID id)
    {
        m_ID = id;
        m_State = PlotState.Idle;
        m_ResultData = new FormData(ShowType.Plot);
    }

    //今天是否可以发生
    public virtual bool CheckPlotNecessary()
    {
        return true;
    }

    //false: 什么也没发生
    protected abstract bool OnPlotCalculate();

    /// <summary>
    /// The day argument is not used. Returns true when a result form is now waiting for the player,
    /// whose answer later reaches GoNext through FinishPlot; returns false when nothing happened
    /// and the plot was already removed.
    /// </summary>
    public bool Run(int day)
    {
        return OnPlotOver();
    }

    //计算并把结果单发给事件界面, 没发生时从管理器移除
    protected virtual bool OnPlotOver()
    {
        m_State = PlotState.End;
        if (OnPlotCalculate())
        {
            ShowResult();
            return true;
        }

        PlotManager.Instance.RemovePlot(this);
        return false;
    }

    //结果单发给事件界面, 确认后结束剧情
    protected void ShowResult()
    {
        // Replaces any earlier callback, so when ChoosePlot shows its second form, the answer ends
        // the plot instead of asking again.
        m_ResultData.m_YesOrNoBackCall = (bool b) =>
        {
            FinishPlot();
        };
        DisposeResultForm();
        GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_PlotEnd, new MissionEndEvent(m_ResultData));
        GameUI.UISingletonBase<UIEventCenter>.Instance.EventSend(UIEventID.UIEventID_MainInfo, null);
    }

    public virtual void FinishPlot()
    {
        PlotManager.Instance.RemovePlot(this);
        Finish();
    }

    protected void DisposeResultForm()
    {
        // The branch is 0 unless the subclass set _BranchID during its calculation; for example,
        // PlotStarve picks 1 when several people die.
        var textData = ConfigManager.Instance.GetBranchShowText((int)m_ID, _BranchID);
        if (textData == null)
        {
            textData = new ShowTextItem();
            textData.title = string.Format("未找到指定配置文本,type = {0}", m_ID);
            textData.content = string.Format("没有找到符合要求的文本配置 CID = {0},BID = {1}", (int)m_ID, _BranchID);
        }
        m_ResultData.FillShowText(textData, null);
        // 事件界面以图片id -1 标记"什么也没发生"
        if (m_ID != PlotID.Nothing)
            m_ResultData.m_ShowImgID = 0;
    }

    public void Finish()
    {
        GameManager.GetGameManager().GoNext();
    }
}

/// <summary>
/// 需要玩家选择 是/否 的剧情, 选择后按 ChooseCalculate 的分支再显示结果
/// </summary>
[Serializable]
public abstract class ChoosePlot : Plot
{
    //选择"是"的花费
    public int m_iCost;

    public ChoosePlot(int No, PlotID id) : base(No, id)
    {
    }

    /// <summary>
    /// Branch 0 holds the question text, and NeedChoose makes the form ask yes or no.
    /// </summary>
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;
        m_ResultData.NeedChoose = true;
        return true;
    }

    protected override bool OnPlotOver()
    {
        // The base call first calculates and sends the form with FinishPlot as its callback; when
        // a choice is needed, the callback is then replaced so the player's answer reaches
        // OnChoose.
        bool wait = base.OnPlotOver();
        if (wait && m_ResultData.NeedChoose)
        {
            m_ResultData.m_YesOrNoBackCall = OnChoose;
        }
        return wait;
    }

    /// <summary>
    /// Second round: the subclass applies the answer and may change _BranchID, then ShowResult
    /// sends a fresh form with no choice and FinishPlot as its callback.
    /// </summary>
    void OnChoose(bool yesOrNo)
    {
        ChooseCalculate(yesOrNo);
        m_ResultData.NeedChoose = false;
        ShowResult();
    }

    protected abstract void ChooseCalculate(bool yesOrNo);
}

/// <summary>
/// 饥饿: 食物为负时, 每缺5份食物饿死一人(至少一人), 缺口由死者抵消, 食物归零
/// </summary>
public class PlotStarve : Plot
{
    public PlotStarve(int No) : base(No, PlotID.Starve)
    {
    }

    protected override bool OnPlotCalculate()
    {
        if (GameData.m_iFoods >= 0)
        {
            return false;
        }
        // Only healthy and injured survivors can starve; if there are none, the event reports
        // nothing even though food stays negative.
        List<Player> list = GameManager.GetPlayerManager().GetHealthPlayers();
        list.AddRange(GameManager.GetPlayerManager().GetInjuredPlayer());
        if (list.Count == 0)
        {
            return false;
        }
        // Example: food -12 gives 12/5 = 2.4, rounded up to 3 deaths, or cut to 2 if only two
        // candidates exist; food -3 gives 0.6, rounded up to 1.
        int count = Mathf.Clamp(Mathf.CeilToInt(-GameData.m_iFoods / 5f), 1, list.Count);
        for (int i = 0; i < count; i++)
        {
            // Each victim is removed from the candidate list, so nobody is picked twice.
            Player p = Tools.RandomListItem(list);
            list.Remove(p);
            p.UpdatePlayerState(Player.PlayerState.PlayerState_Death);
            m_ResultData.m_DeathPlayers.Add(p);
        }
        m_ResultData.UpdateAttriItem(AttriType.Death, count);
        GameData.UpdateFood(-GameData.m_iFoods);
        GameData.UpdateHappiness(-5);
        m_ResultData.UpdateAttriItem(AttriType.Happiness, -5);
        _BranchID = count > 1 ? 1 : 0;
        return true;
    }
}
