/*
 * Two missions in the mother nest storyline, both gated by MotherNestPlotMger action states. The
 * scout mission takes one day, and its calculation marks the scout action done. The destroy
 * mission is an away attack mission that needs 10 days and at least 5 executors. It sets
 * GameData.finalMission while running and clears it on cancel or when the over message is pushed.
 * On success it marks the destroy action done instead of calling Finish.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MissionDestroyMotherNest : MissionAway
{
    public MissionDestroyMotherNest()
        : base( MissionType.MissionType_DestroyMotherNest, MissionAttri.Attack )
    {
        m_iNeedDays = 10;
    }

    public override bool CanExecute()
    {
        bool canExecute = base.CanExecute();

        // A denial reason is written only when the base check passed, so otherwise the base
        // class's own reason is kept.
        if ( canExecute && !MotherNestPlotMger.Instance.CanExeAction( MotherNestAction.DestroyMotherNest ) )
        {
            m_executeDeniedReason = GameText.GetTextByType( GameText.Tag_CannotExe );
            Tools.LogError( "当前不允许执行该任务" );
            return false;
        }
        return canExecute;
    }

    public override bool CanBegin()
    {
        if ( base.CanBegin() )
        {
            // The popup is sent before returning false so the player sees why the start failed.
            // Its text receives "5" as the required count.
            if ( m_Executors.Count < 5 )
            {
                string content = ConfigManager.Instance.GetGamePopTipMessageText( 1, new string[] { "5" } );
                UIContent.UIEventCenter.Instance.EventSend( UIContent.UIEventID.UIEventID_PopMessage, new UIContent.PopMessageEvent( content, 0.5f ) );
                Tools.Log( "错误警告：人数不足 无法开启任务" );
                return false;
            }
            return true;
        }
        return false;
    }

    public override void MissionBegin()
    {
        base.MissionBegin();
        GameData.finalMission = true;
    }

    public override List<ElementValue> GetMissionAssessment()
    {
        List<ElementValue> elementList = base.GetMissionAssessment();

        MissionElement element = MissionElement.DangerChance;
        int eleValue = TryGetMissionElementVar( element );

        elementList.Add( new ElementValue( element, eleValue ) );

        return elementList;
    }

    protected override void OnMissionCalculate()
    {
        base.OnMissionCalculate();
        // Branch 0 follows success and branch 4 follows failure. m_isSuccess is read after the
        // base calculation, so the base call must come first.
        _BranchID = m_isSuccess ? 0 : 4;
    }

    public override void MissionCancel( bool bCheck = true )
    {
        GameData.finalMission = false;
        base.MissionCancel( bCheck );
    }

    protected override void PushMissionOverMsg()
    {
        GameData.finalMission = false;
        base.PushMissionOverMsg();
    }

    public override void FinishMission()
    {
        OnMissionOver();

        // Only a failure calls Finish here; success just records the destroy action state.
        if ( m_isSuccess )
        {
            MotherNestPlotMger.Instance.UpdateActionState( MotherNestAction.DestroyMotherNest, true );
        }
        else
        {
            Finish();
        }
    }
}

[Serializable]
public class MissionScoutMotherNest : BaseMission
{
    public MissionScoutMotherNest()
        : base( MissionType.MissionType_MotherNestScout, MissionAttri.None, 1 )
    {
        m_iNeedDays = 1;
    }

    public override bool CanExecute()
    {
        bool canExecute = base.CanExecute();
        if ( canExecute )
        {
            canExecute = MotherNestPlotMger.Instance.CanExeAction( MotherNestAction.ScoutMotherNest );
            if ( !canExecute )
            {
                m_executeDeniedReason = GameText.GetTextByType( GameText.Tag_CannotExe );
                Tools.LogError( "当前不允许执行该任务" );
            }
        }
        return canExecute;
    }
    /// <summary>
    /// Left empty, so the scout mission adds no assessment elements.
    /// </summary>
    protected override void MissionAssessment()
    {
    }

    protected override void OnMissionCalculate()
    {
        // Skips the base calculation, so the mission always goes to branch 0 and records the scout
        // action.
        _BranchID = 0;
        MotherNestPlotMger.Instance.UpdateActionState( MotherNestAction.ScoutMotherNest, true );
    }
}
