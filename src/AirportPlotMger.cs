/// <summary>
/// 机场故事线: 占领机场后找到飞机零件、燃油并研究电力, 即可在损坏的机场重建, 重建完成乘飞机离开
/// </summary>
public class AirportPlotMger : Singleton<AirportPlotMger>
{
    public enum AirportAction
    {
        HaveAirPort,
        GotPart,
        GotFuel,
        EleTect,
        Rebuild,
    }

    /// <summary>
    /// Indexed by (int)AirportAction, one slot per enum value; adding an action means growing this
    /// array here and in InitData.
    /// </summary>
    bool[] m_State = new bool[5];
    //重建提示是否已登记
    bool m_bNotice;

    public void InitData(Save loadData)
    {
        m_State = new bool[5];
        m_bNotice = false;
        if (loadData != null && loadData.m_AirportState != null)
        {
            // A copy, so later changes do not alter the loaded save. A saved array shorter than
            // five makes the indexers below throw.
            m_State = (bool[])loadData.m_AirportState.Clone();
            m_bNotice = loadData.m_bAirportNotice;
        }
    }

    public void Save(Save tSave)
    {
        tSave.m_AirportState = (bool[])m_State.Clone();
        tSave.m_bAirportNotice = m_bNotice;
    }

    public bool TryGetActionState(AirportAction action)
    {
        return m_State[(int)action];
    }

    //该步骤现在可以进行
    public bool CanExeAction(AirportAction action)
    {
        bool have = m_State[(int)AirportAction.HaveAirPort];
        switch (action)
        {
            case AirportAction.HaveAirPort:
                return !have;
            case AirportAction.Rebuild:
                return have && m_State[(int)AirportAction.GotPart] && m_State[(int)AirportAction.GotFuel]
                    && m_State[(int)AirportAction.EleTect] && !m_State[(int)AirportAction.Rebuild];
            default:
                // Every other step needs the airport first, and each can be done only once.
                return have && !m_State[(int)action];
        }
    }

    public void UpdateActionState(AirportAction action, bool state)
    {
        m_State[(int)action] = state;
        // m_bNotice is saved, so the rebuild plot is created at most once per game, even across
        // reloads.
        if (!m_bNotice && CanExeAction(AirportAction.Rebuild))
        {
            m_bNotice = true;
            PlotManager.Instance.CreatePlot<PlotReadyRebuildAirport>(true);
        }
        if (action == AirportAction.Rebuild && state)
        {
            GameManager.GetGameManager().CallGameOver(GameOverType.Win_AirportAway);
        }
    }
}
