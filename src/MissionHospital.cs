/*
 * Runs a fixed-length hospital stay for a group of players on a map square, and the player can
 * neither cancel it nor edit who is in it. Each call to Run moves a Begin mission to Run and
 * counts m_iNeedDays down by one. When the count reaches zero, MissionCalculate releases every
 * executor back to idle, refreshes the main UI, dispatches CancelTask and finishes the mission. If
 * the square is lost first, all executors are marked dead instead. Removing the last executor
 * cancels the mission and unregisters it from the mission manager and the game's run list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MissionHospital : BaseMission
{
    public MissionHospital()
        : base(MissionType.MissionType_Hospital, MissionAttri.None, MaxExecutorCount)
    {
        m_iNeedDays = 3;
    }

    public override bool CanCancel
    {
        get
        {
            return false;
        }
    }
    public override bool CanEditExecutor
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the no-executor error only for a null or empty list. Otherwise the player is
    /// released whether or not they were listed. When that empties the list, the mission is torn
    /// down right away: it is marked cancelled and unsuccessful, and the square's current mission
    /// is cleared.
    /// </summary>
    public override ErrorCode RemoveExecutor(Player player, bool isFighting)
    {
        if (Tools.IsListNullOrEmpty(m_Executors))
        {
            return ErrorCode.ErrorCode_NoneExecutor;
        }
        m_Executors.Remove(player);
        player.ReleaseMission();


        if (m_Executors.Count == 0)
        {
            m_State = MissionState.MissionState_Cancel;
            m_isSuccess = false;
            m_Square.m_currentMission = null;
            GameManager.GetMissionManager().RemoveMission(this);
            GameManager.GetGameManager().TryRemoveRunObj(this);
            MapPositionEventDispatch(EventId.CancelTask);
        }
        // The main info UI is refreshed after every removal, not only after the last one.
        GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo);

        return ErrorCode.ErrorCode_Remove_Success;
    }



    protected override void MissionAssessment()
    {
        m_iNeedDays = CalculateNeedDay();
    }

    /// <summary>
    /// Gives -1 when there is no square or no executor; otherwise the stay is a fixed 3 days.
    /// </summary>
    int CalculateNeedDay()
    {
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
        {
            return -1;
        }

        return 3;
    }

    public override bool Run(int day)
    {

        // A mission still in Begin becomes Run on its first tick, so the Run check further down
        // passes.
        if (m_State == MissionState.MissionState_Begin)
        {
            m_State = MissionState.MissionState_Run;
        }

        if (m_Square == null)
        {
            Tools.LogError("错误：任务区域不能为空");
            return false;
        }

        if (LostThisSquare)
        {
            // Backwards, since a death takes the player off m_Executors.
            for (int i = m_Executors.Count - 1; i >= 0; i--)
            {
                m_ResultData.m_DeathPlayers.Add(m_Executors[i]);
                m_Executors[i].UpdatePlayerState(Player.PlayerState.PlayerState_Death);

            }

            // The outcome branch is 5 if the lost square is a hospital, and 4 for any other square
            // type.
            _BranchID = (m_Square.m_SquareType == MapSquare.MapSquareType.MapSquareType_Hospital) ? 5 : 4;
            GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo);
            MapPositionEventDispatch(EventId.CancelTask);
            FinishMission();
            return true;
        }

        // This check comes after the loss check, so a lost square still records deaths even if the
        // list is empty.
        if (Tools.IsListNullOrEmpty(m_Executors))
        {
            MissionCancel(false);//退出任务 无执行者
            return false;
        }
        // The count is decremented before the test. Starting from 3, the first two ticks leave 2
        // and 1, and the third reaches 0 and settles. The method returns true only on settlement
        // or on loss.
        if (--m_iNeedDays <= 0)
        {
            // Stops a second settlement once the state has left Run, even though the count is at
            // or below zero.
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

    protected override void MissionCalculate()
    {
        // Without a square, settlement only logs an error and returns, so the mission is neither
        // finished nor are its executors released.
        if (m_Square == null)
        {
            GuiLog.Log(string.Format("错误：任务结算时发现所出区域为空,{0}", m_Type.ToString()));
            return;
        }

        OnMissionCalculate();
        GameUI.UISingletonBase<UIContent.UIEventCenter>.Instance.EventSend(UIContent.UIEventID.UIEventID_MainInfo);
        MapPositionEventDispatch(EventId.CancelTask);
        FinishMission();
    }

    protected override void OnMissionCalculate()
    {
        // Each executor is released and set idle before the list is cleared, so no player is left
        // tied to the mission.
        for (int i = 0; i < m_Executors.Count; i++)
        {
            m_Executors[i].ReleaseMission();
            m_Executors[i].m_State = Player.PlayerState.PlayerState_Idle;
        }
        m_Executors.Clear();
    }
}
