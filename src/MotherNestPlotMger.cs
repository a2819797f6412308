/// <summary>
/// 母巢故事线的步骤
/// </summary>
public enum MotherNestAction
{
    /// <summary>
    /// Each member's integer value indexes m_State, so reordering members remaps the saved flags.
    /// </summary>
    NeedHospital,
    NeedSerum,
    VirusResearch,
    Source,
    NotebookResearch,
    ScoutMotherNest,
    DestroyMotherNest,
}

/// <summary>
/// 母巢故事线: 发现源头 -> 研究所研究笔记 -> 医院研究病毒(需要医院与抗毒血清) -> 侦查墓地母巢 -> 消灭母巢
/// </summary>
public class MotherNestPlotMger : Singleton<MotherNestPlotMger>
{
    /// <summary>
    /// Holds one done flag per MotherNestAction, indexed by (int)action; its length of 7 matches
    /// the enum's seven members.
    /// </summary>
    bool[] m_State = new bool[7];

    public void InitData(Save loadData)
    {
        m_State = new bool[7];
        if (loadData != null && loadData.m_MotherNestState != null)
        {
            // Cloning keeps later UpdateActionState calls from writing into the loaded Save's
            // array; Save clones again for the same reason.
            m_State = (bool[])loadData.m_MotherNestState.Clone();
        }
    }

    public void Save(Save tSave)
    {
        tSave.m_MotherNestState = (bool[])m_State.Clone();
    }

    bool Done(MotherNestAction action)
    {
        return m_State[(int)action];
    }

    //该步骤现在可以进行
    public bool CanExeAction(MotherNestAction action)
    {
        bool haveHospital = GameManager.GetMapSquareManager().HaveThisTypeSquare(MapSquare.MapSquareType.MapSquareType_Hospital);
        // readyForVirus means the notebook step is done and the virus step is not. NeedHospital,
        // NeedSerum and VirusResearch split on it by hospital ownership and the antivenom tech.
        // For example, with the notebook done, a hospital owned and no antivenom, only NeedSerum
        // is true.
        bool readyForVirus = Done(MotherNestAction.NotebookResearch) && !Done(MotherNestAction.VirusResearch);
        switch (action)
        {
            case MotherNestAction.Source:
                return !Done(MotherNestAction.Source);
            case MotherNestAction.NotebookResearch:
                return Done(MotherNestAction.Source) && !Done(MotherNestAction.NotebookResearch);
            case MotherNestAction.NeedHospital:
                return readyForVirus && !haveHospital;
            case MotherNestAction.NeedSerum:
                return readyForVirus && haveHospital && !ScienceManager.TECH_ZOMBIE_ANTIVENOM;
            case MotherNestAction.VirusResearch:
                return readyForVirus && haveHospital && ScienceManager.TECH_ZOMBIE_ANTIVENOM;
            case MotherNestAction.ScoutMotherNest:
                return Done(MotherNestAction.VirusResearch) && !Done(MotherNestAction.ScoutMotherNest);
            case MotherNestAction.DestroyMotherNest:
                return Done(MotherNestAction.ScoutMotherNest) && !Done(MotherNestAction.DestroyMotherNest);
        }
        // Every member has a case, so this line is reached only for a value outside the enum.
        return false;
    }

    public void UpdateActionState(MotherNestAction action, bool state)
    {
        m_State[(int)action] = state;
        // Only setting DestroyMotherNest to true ends the game with the mother-nest win; any other
        // update just stores the flag.
        if (action == MotherNestAction.DestroyMotherNest && state)
        {
            GameManager.GetGameManager().CallGameOver(GameOverType.Win_DestroyMotherNest);
        }
    }
}
