/*
 * Converts a map square into another type. ReformSquareType must run first: it stores the target
 * type and the minimum builder value an idle player needs. CanExecute rejects a missing square, an
 * unchanged type, no idle players, or no idle player reaching that minimum. MissionAssessment
 * turns the executors' combined build power into a day count. MissionCalculate then rebuilds the
 * square, gives each executor +5 builder skill, and sends the UI and map events for the square's
 * position.
 */
using UIContent;

/// <summary>
///  改建
/// </summary>
[System.Serializable]
public class MissionBuild : BaseMission
{
    /// <summary>
    /// Target type. It is compared in CanExecute, picks the day table, is passed to ReBuildSquare
    /// and becomes the branch id at settlement.
    /// </summary>
    private MapSquare.MapSquareType m_RebuildSquerType;

    /// <summary>
    /// A value of 0 means CanExecute skips the per-player builder check.
    /// </summary>
    public int m_iMinBuildPoint { get; private set; }

    public MissionBuild() : base(MissionType.MissionType_Build, MissionAttri.Builder, MaxExecutorCount)
    {
    }

    public void ReformSquareType(MapSquare.MapSquareType mapSquareType)
    {
        m_RebuildSquerType = mapSquareType;
        // Reset first so that a target type with no case below carries no requirement from an
        // earlier call.
        m_iMinBuildPoint = 0;
        switch (mapSquareType)
        {
            case MapSquare.MapSquareType.MapSquareType_House:
            case MapSquare.MapSquareType.MspSquareType_Church:
            case MapSquare.MapSquareType.MapSquareType_Bar:
                m_iMinBuildPoint = 2;
                break;
            case MapSquare.MapSquareType.MapSquareType_DefenceShop:
            case MapSquare.MapSquareType.MapSquareType_DefenceWalmart:
                m_iMinBuildPoint = 3;
                break;
            case MapSquare.MapSquareType.MapSquareType_School:
            case MapSquare.MapSquareType.MapSquareType_Hospital:
                m_iMinBuildPoint = 4;
                break;
            case MapSquare.MapSquareType.MapSquareType_Research:
                m_iMinBuildPoint = 5;
                break;
        }
    }

    // 计算所需天数
    int CalculateNeedDay()
    {
        // Returns -1 as the day count when there is no square or no executor.
        if (m_Square == null || Tools.IsListNullOrEmpty(m_Executors))
            return -1;

        // Example: build power 8 on a House target fails >= 11, then passes >= 7, so it needs 3
        // days.
        int buildPower = CalculateBuildPower();
        int needDay = 0;

        switch (m_RebuildSquerType)
        {
            case MapSquare.MapSquareType.MapSquareType_Farm:
            case MapSquare.MapSquareType.MapSquareType_Apartment:
                // Farm and Apartment are the only targets whose count can reach 6 days, which
                // happens at power 0.
                needDay = buildPower >= 11 ? 2 : buildPower >= 7 ? 3 : buildPower >= 3 ? 4 : buildPower >= 1 ? 5 : 6;
                break;
            case MapSquare.MapSquareType.MapSquareType_House:
                needDay = buildPower >= 11 ? 2 : buildPower >= 7 ? 3 : buildPower >= 3 ? 4 : 5;
                break;
            case MapSquare.MapSquareType.MspSquareType_Church:
            case MapSquare.MapSquareType.MapSquareType_Bar:
                needDay = buildPower >= 11 ? 2 : buildPower >= 7 ? 3 : buildPower >= 4 ? 4 : 5;
                break;
            case MapSquare.MapSquareType.MapSquareType_School:
            case MapSquare.MapSquareType.MapSquareType_Hospital:
            case MapSquare.MapSquareType.MapSquareType_Research:
            case MapSquare.MapSquareType.MapSquareType_DefenceShop:      // 防御商店
            case MapSquare.MapSquareType.MapSquareType_DefenceWalmart:   // 防御超市
                // A target type that matches no case leaves needDay at 0.
                needDay = buildPower >= 11 ? 2 : buildPower >= 7 ? 3 : 4;
                break;
        }
        return needDay;
    }

    int CalculateBuildPower()
    {
        if (m_Executors == null || m_Executors.Count == 0)
            return 0;

        int value = 0;
        for (int i = 0; i < m_Executors.Count; i++)
        {
            value += m_Executors[i].GetBuilder(true);
        }
        // Integer division by 10. Executors giving 45 and 38 sum to 83, so the power is 8, and any
        // total below 10 gives 0.
        return value / 10;
    }

    // 是否能执行此任务
    public override bool CanExecute()
    {
        if (m_Square == null)
        {
            GuiLog.Log("错误：目标区域为空");
            return false;
        }

        if (m_Square.m_SquareType == m_RebuildSquerType)
        {
            GuiLog.Log("错误：改建区域 与当前与其类型相同,请检查配置数据");
            return false;
        }

        // Only idle players are checked here, not the assigned executors.
        var idles = GameManager.GetPlayerManager().GetIdlePlayer();
        if (Tools.IsListNullOrEmpty(idles))
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Error_TaskExecute_Empty);
            return false;
        }

        if (m_iMinBuildPoint > 0)
        {
            bool noneQualified = true;
            for (int i = 0; i < idles.Count; i++)
            {
                // A single idle player at or above the minimum is enough, so the loop stops at the
                // first one found.
                if (idles[i].GetBuilderToValue() >= m_iMinBuildPoint)
                {
                    noneQualified = false;
                    break;
                }
            }

            if (noneQualified == true)
            {
                m_executeDeniedReason = m_MissionTemplate.dissatisfyDoc;
                return false;
            }
        }

        // On success the field holds the template's execute text rather than a denial reason.
        m_executeDeniedReason = m_MissionTemplate.executeDoc;
        return true;
    }

    // 任务评估
    protected override void MissionAssessment()
    {
        m_iNeedDays = CalculateNeedDay();
    }

    // 结算
    protected override void MissionCalculate()
    {
        if (m_Square == null)
        {
            GuiLog.Log(string.Format("错误：任务结算时发现所出区域为空,{0}", m_Type.ToString()));
            return;
        }

        // The branch id is the target type's enum value and is set before DisposeResultForm runs.
        _BranchID = (int)m_RebuildSquerType;
        DisposeResultForm(-1, -1);
        OnMissionCalculate();
        PushMissionOverMsg();
    }

    // 执行任务结算时 修改数据
    protected override void OnMissionCalculate()
    {
        m_isSuccess = true;

        GameManager.GetMapSquareManager().ReBuildSquare(m_Square, m_RebuildSquerType);

        // 玩家改建强度+5
        for (int i = 0; i < m_Executors.Count; i++)
        {
            // Every executor gets +5 builder skill, and the mission is always marked a success.
            m_Executors[i].UpdateSkillValue(Player.PlayerAttribute.PlayerAttribute_Builder, 5);
        }
    }

    // 任务结束 推送消息
    protected override void PushMissionOverMsg()
    {
        UIEventCenter.Instance.EventSend(UIEventID.UIEventID_MissionEnd, new MissionEndEvent(m_ResultData));
        UIEventCenter.Instance.EventSend(UIEventID.UIEventID_MainInfo);

        int x, z;
        x = z = -1;
        // The square's grid position is computed once and shared by the three map events below.
        GameManager.GetMapSquareManager().GetSquaresPos(m_Square, out x, out z);
        MapEventManager.Instance.Dispatch(EventId.MoveFocus, x, z);
        MapEventManager.Instance.Dispatch(EventId.CancelTask, x, z);
        MapEventManager.Instance.Dispatch(EventId.ReBuild, x, z);
    }
}
