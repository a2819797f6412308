using System;

/// <summary>
/// 重建机场: 机场故事线的最后一步, 成功后乘飞机离开
/// </summary>
[Serializable]
public class MissionRebuildAirport : BaseMission
{
    public MissionRebuildAirport()
        : base(MissionType.MissionType_RebuildAirport, MissionAttri.Builder, 10)
    {
        m_iNeedDays = 5;
    }

    public override bool CanExecute()
    {
        bool b = base.CanExecute();
        if (b && !AirportPlotMger.Instance.CanExeAction(AirportPlotMger.AirportAction.Rebuild))
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_CannotExe);
            return false;
        }
        return b;
    }

    protected override void MissionAssessment()
    {
    }

    protected override void OnMissionCalculate()
    {
        m_isSuccess = true;
        _BranchID = 0;
    }

    //成功时进入结局, 不再继续当天
    public override void FinishMission()
    {
        OnMissionOver();
        if (m_isSuccess)
        {
            AirportPlotMger.Instance.UpdateActionState(AirportPlotMger.AirportAction.Rebuild, true);
        }
        else
        {
            Finish();
        }
    }
}

/// <summary>
/// 研究笔记: 在研究所研究病毒源头的笔记
/// </summary>
[Serializable]
public class MissionNoteBookResearch : BaseMission
{
    public MissionNoteBookResearch()
        : base(MissionType.MissionType_NoteBookResarch, MissionAttri.Scientist, 10)
    {
        m_iNeedDays = 3;
    }

    public override bool CanExecute()
    {
        bool b = base.CanExecute();
        if (b && !MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.NotebookResearch))
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_CannotExe);
            return false;
        }
        return b;
    }

    protected override void MissionAssessment()
    {
    }

    protected override void OnMissionCalculate()
    {
        m_isSuccess = true;
        _BranchID = 0;
        MotherNestPlotMger.Instance.UpdateActionState(MotherNestAction.NotebookResearch, true);
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_Research, false);
    }
}

/// <summary>
/// 病毒研究: 在医院研究病毒, 完成后可侦查墓地中的母巢
/// </summary>
[Serializable]
public class MissionVirusResearch : BaseMission
{
    public MissionVirusResearch()
        : base(MissionType.MissionType_VirusResearch, MissionAttri.Scientist, 10)
    {
        m_iNeedDays = 3;
    }

    public override bool CanExecute()
    {
        bool b = base.CanExecute();
        if (b && !MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.VirusResearch))
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_CannotExe);
            return false;
        }
        return b;
    }

    protected override void MissionAssessment()
    {
    }

    protected override void OnMissionCalculate()
    {
        m_isSuccess = true;
        _BranchID = 0;
        MotherNestPlotMger.Instance.UpdateActionState(MotherNestAction.VirusResearch, true);
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_Hospital, false);
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_GraveYard, true);
    }
}

/// <summary>
/// 立宪: 占领一半城市后在市政厅起草宪法, 成功后进入结局
/// </summary>
[Serializable]
public class MissionConstitution : BaseMission
{
    public MissionConstitution()
        : base(MissionType.MissionType_Constitution, MissionAttri.Leader, 10)
    {
        m_iNeedDays = 5;
    }

    public override bool CanExecute()
    {
        bool b = base.CanExecute();
        if (b && !OccupationMger.Instance.CanStartCreateConstituion)
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_CannotExe);
            return false;
        }
        return b;
    }

    protected override void MissionAssessment()
    {
    }

    protected override void OnMissionCalculate()
    {
        m_isSuccess = true;
        _BranchID = 0;
    }

    //成功时进入结局, 不再继续当天
    public override void FinishMission()
    {
        OnMissionOver();
        if (m_isSuccess)
        {
            GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_TownHall, false);
            GameManager.GetGameManager().CallGameOver(GameOverType.Win_BuildConstitution);
        }
        else
        {
            Finish();
        }
    }
}
