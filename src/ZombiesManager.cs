/*
 * Schedules and runs the zombie group attack and adds the daily zombie actions. The attack day,
 * group size and group square id are kept here and go through Save and Init. GetRuns is called per
 * day and gives the ordinary zombie actions. Two days before the attack day it also places the
 * group, and on that day it adds ZombiesGroupAttackAction. That action resolves the attack through
 * ZombiesAttackEvent. When the form is closed it calls OnGroupAttackOver, which clears the group
 * and moves the attack day on.
 */
using System.Collections.Generic;
using UIContent;
using UnityEngine;

/// <summary>
/// 僵尸管理: 每天的自然出生与移动、随机袭击; 从尸潮爆发日起每隔 mobSpawnFrequency 天一次尸群袭击,
/// 尸群在袭击前两天聚集在一个相邻地块上
/// </summary>
public class ZombiesManager
{
    //下一次尸群袭击日
    public int ZomibesAtkDay;
    //尸群的僵尸数
    public int ZombiesGroupCount;
    //尸群所在地块 id, -1 没有
    int m_iGroupSquareId = -1;

    /// <summary>
    /// This is an exact match, and ZomibesAtkDay moves only in OnGroupAttackOver, so the attack
    /// fires only if GetRuns runs on that very day.
    /// </summary>
    public bool ZombieAtkToday
    {
        get { return GameData.G_iDay == ZomibesAtkDay; }
    }

    public void Init(Save loadData)
    {
        if (loadData == null)
        {
            // In a new game the first group attack falls on mobStart.
            ZomibesAtkDay = GameData.mobStart;
            ZombiesGroupCount = 0;
            m_iGroupSquareId = -1;
            return;
        }
        ZomibesAtkDay = loadData.m_iZombiesAtkDay;
        ZombiesGroupCount = loadData.m_iZombiesGroupCount;
        // Restoring the square id keeps a gathered group tied to its square across save and load.
        m_iGroupSquareId = loadData.m_iZombiesGroupSquare;
    }

    public void Save(Save tSave)
    {
        tSave.m_iZombiesAtkDay = ZomibesAtkDay;
        tSave.m_iZombiesGroupCount = ZombiesGroupCount;
        tSave.m_iZombiesGroupSquare = m_iGroupSquareId;
    }

    public List<IRun> GetRuns()
    {
        List<IRun> runs = new List<IRun>();
        runs.Add(new ZombiesAction());
        runs.Add(new ZombiesRandomAttackAction());

        // For attack day 10, the group gathers on day 8. This happens during GetRuns, not as one
        // of the runs.
        if (GameData.G_iDay == ZomibesAtkDay - 2)
        {
            GatherGroup();
        }
        if (ZombieAtkToday)
        {
            runs.Add(new ZombiesGroupAttackAction());
        }
        return runs;
    }

    //尸群聚集在一个没有任务的相邻地块上, 在那里不能开始任务
    void GatherGroup()
    {
        MapSquareManager msm = GameManager.GetMapSquareManager();
        // The count is set even if no free square is found. The square id then stays unset, and
        // GetGroupTarget falls back to a random border square while the count still feeds the kill
        // count.
        ZombiesGroupCount = GameData.numGenerateZombiesGroup;
        // Only adjacent squares with no current mission qualify; the null check handles getting no
        // square.
        MapSquare square = Tools.RandomListItem(msm.m_listAdjoinSquare.FindAll(s => s.m_currentMission == null));
        if (square == null)
        {
            return;
        }
        m_iGroupSquareId = square.m_iSquareID;
        square.m_iNumberZombiesGroup = ZombiesGroupCount;
        square.IsZombiesGroup = true;
        int x, y;
        msm.GetSquaresPos(square, out x, out y);
        // The square's map position is sent with UpdateResources.
        MapEventManager.Instance.Dispatch<int, int>(EventId.UpdateResources, x, y);
    }

    //尸群袭击结束: 尸群散去, 安排下一次
    public void OnGroupAttackOver()
    {
        MapSquare square = m_iGroupSquareId >= 0 ? GameManager.GetMapSquareManager().GetMapSquare(m_iGroupSquareId) : null;
        if (square != null)
        {
            square.IsZombiesGroup = false;
            square.m_iNumberZombiesGroup = 0;
        }
        m_iGroupSquareId = -1;
        ZombiesGroupCount = 0;
        // The next attack counts from the scheduled day, not from today: day 10 with frequency 7
        // gives day 17.
        ZomibesAtkDay += GameData.mobSpawnFrequency;
    }

    //尸群从所在地块附近的边界地块发起攻击
    public MapSquare GetGroupTarget()
    {
        MapSquareManager msm = GameManager.GetMapSquareManager();
        MapSquare square = m_iGroupSquareId >= 0 ? msm.GetMapSquare(m_iGroupSquareId) : null;
        if (square == null)
        {
            return Tools.RandomListItem(msm.m_listBorderSquare);
        }
        MapSquare target = msm.FindNextPosToHaveSquare(square, 1);
        // The result is used only if it is an owned square; otherwise a random border square is
        // the target.
        if (target == null || target.m_state != MapSquare.MapSquareState.MapSquareState_Have)
        {
            return Tools.RandomListItem(msm.m_listBorderSquare);
        }
        return target;
    }
}

/// <summary>
/// 尸群袭击
/// </summary>
public class ZombiesGroupAttackAction : IRun
{
    public bool Run(int day)
    {
        MapSquare square = GameManager.GetZombiesManager().GetGroupTarget();
        if (square == null)
        {
            // With no target, no form is shown, but the next attack is still scheduled.
            GameManager.GetZombiesManager().OnGroupAttackOver();
            return false;
        }
        int x, y;
        GameManager.GetMapSquareManager().GetSquaresPos(square, out x, out y);
        FormData formData = ZombiesAttackEvent.ZombiesAttack(x, y, false);
        // Runs when the player answers the form. The next attack is scheduled before GoNext
        // advances the game, and each lost square is announced by its position.
        formData.m_YesOrNoBackCall = (bool b) =>
        {
            GameData.ZombiesGroupAtkCount++;
            GameManager.GetZombiesManager().OnGroupAttackOver();
            foreach (var item in formData.m_Lossquare)
            {
                int itemX, itemY;
                GameManager.GetMapSquareManager().GetSquaresPos(item, out itemX, out itemY);
                MapEventManager.Instance.Dispatch<int, int>(EventId.LossArea, itemX, itemY);
            }
            GameManager.GetGameManager().GoNext();
        };
        // The state changes were already made inside ZombiesAttack; this only shows the result.
        UIEventCenter.Instance.EventSend(UIEventID.UIEventID_ZombiesAttack, new ZombiesAttackDataEvent(formData));
        return true;
    }
}
