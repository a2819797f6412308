/*
 * Story missions go through the BaseMission lifecycle, but execution is gated on a storyline
 * manager and the result is a success once calculated. Each subclass fixes its mission type,
 * required attribute and day count. It answers StoryAllows from its storyline's state, and in
 * StoryStep it records its step, toggles map notices and may end the game. FinishMission runs
 * OnMissionOver first. It then advances the story only on success, and calls Finish to continue
 * the day unless StoryStep reports an ending.
 */
using System;

/// <summary>
/// 故事任务: 故事线允许时才能执行, 完成即成功, 玩家确认结果后推进故事
/// </summary>
[Serializable]
public abstract class MissionStory : BaseMission
{
    /// <summary>
    /// The executor limit passed to the base is always MaxExecutorCount; needDays is stored after
    /// the base constructor has run.
    /// </summary>
    protected MissionStory(MissionType type, MissionAttri attri, int needDays)
        : base(type, attri, MaxExecutorCount)
    {
        m_iNeedDays = needDays;
    }

    //故事线现在是否允许这一步
    protected abstract bool StoryAllows();

    //推进故事; 返回 true 表示进入了结局, 不再继续当天
    protected abstract bool StoryStep();

    public override bool CanExecute()
    {
        // The story check runs only after the base checks pass, so a base denial keeps its own
        // reason. The generic cannot-execute text is set only when the story refuses.
        bool canExecute = base.CanExecute();
        if (canExecute && !StoryAllows())
        {
            m_executeDeniedReason = GameText.GetTextByType(GameText.Tag_CannotExe);
            return false;
        }
        return canExecute;
    }

    /// <summary>
    /// Overridden empty, so no assessment is made for story missions.
    /// </summary>
    protected override void MissionAssessment()
    {
    }

    protected override void OnMissionCalculate()
    {
        // Success and branch 0 are fixed, so the result does not depend on who executed the
        // mission.
        m_isSuccess = true;
        _BranchID = 0;
    }

    //中止的任务 (44444) 不推进故事
    public override void FinishMission()
    {
        OnMissionOver();
        // A failed mission skips StoryStep because of short-circuit evaluation. A successful one
        // calls Finish only when StoryStep returns false.
        if (!m_isSuccess || !StoryStep())
        {
            Finish();
        }
    }
}

/// <summary>
/// 重建机场: 机场故事线的最后一步, 成功后乘飞机离开
/// </summary>
[Serializable]
public class MissionRebuildAirport : MissionStory
{
    public MissionRebuildAirport()
        : base(MissionType.MissionType_RebuildAirport, MissionAttri.Builder, 5)
    {
    }

    protected override bool StoryAllows()
    {
        return AirportPlotMger.Instance.CanExeAction(AirportPlotMger.AirportAction.Rebuild);
    }

    protected override bool StoryStep()
    {
        AirportPlotMger.Instance.UpdateActionState(AirportPlotMger.AirportAction.Rebuild, true);
        // Returns true so FinishMission does not call Finish after the rebuild is recorded.
        return true;
    }
}

/// <summary>
/// 研究笔记: 在研究所研究病毒源头的笔记
/// </summary>
[Serializable]
public class MissionNoteBookResearch : MissionStory
{
    public MissionNoteBookResearch()
        : base(MissionType.MissionType_NoteBookResarch, MissionAttri.Scientist, 3)
    {
    }

    protected override bool StoryAllows()
    {
        return MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.NotebookResearch);
    }

    protected override bool StoryStep()
    {
        MotherNestPlotMger.Instance.UpdateActionState(MotherNestAction.NotebookResearch, true);
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_Research, false);
        // Returns false so FinishMission calls Finish and the day goes on.
        return false;
    }
}

/// <summary>
/// 病毒研究: 在医院研究病毒, 完成后可侦查墓地中的母巢
/// </summary>
[Serializable]
public class MissionVirusResearch : MissionStory
{
    public MissionVirusResearch()
        : base(MissionType.MissionType_VirusResearch, MissionAttri.Scientist, 3)
    {
    }

    protected override bool StoryAllows()
    {
        return MotherNestPlotMger.Instance.CanExeAction(MotherNestAction.VirusResearch);
    }

    protected override bool StoryStep()
    {
        MotherNestPlotMger.Instance.UpdateActionState(MotherNestAction.VirusResearch, true);
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_Hospital, false);
        // Moves the map notice from the hospital to the graveyard, where ScoutMotherNest becomes
        // possible now that VirusResearch is done.
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_GraveYard, true);
        return false;
    }
}

/// <summary>
/// 立宪: 占领一半城市后在市政厅起草宪法, 成功后进入结局
/// </summary>
[Serializable]
public class MissionConstitution : MissionStory
{
    public MissionConstitution()
        : base(MissionType.MissionType_Constitution, MissionAttri.Leader, 5)
    {
    }

    protected override bool StoryAllows()
    {
        return OccupationMger.Instance.CanStartCreateConstituion;
    }

    protected override bool StoryStep()
    {
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice(MapSquare.MapSquareType.MapSquareType_TownHall, false);
        // The game-over call comes before returning true, so Finish is skipped for the winning
        // mission.
        GameManager.GetGameManager().CallGameOver(GameOverType.Win_BuildConstitution);
        return true;
    }
}
