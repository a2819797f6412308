/*
 * Three story plots for rebuilding the airport, each of which ends through a game-over tips panel.
 * Each OnPlotOver marks the plot ended, sets a callback that finishes the plot when the panel
 * answers, and runs OnPlotCalculate again. On success it disposes the result form and sends the
 * tips and main-info UI events; on failure it removes the plot from PlotManager. The ready plot
 * also turns on notices for broken-airport map squares. The final plot is available only once the
 * rebuild action state is set.
 */
using UnityEngine;
using UIContent;

public class PlotMoreBuilder : Plot
{

    public PlotMoreBuilder( int No )
        : base( No, Plot.PlotID.NeedMoreBuilder )
    {
        m_CD = 3;
    }

    //剧情是否可使用检查
    public override bool CheckPlotNecessary()
    {
        // Always reports the plot as available and ignores the base checks.
        return true;
    }

    #region 真实校验

    //剧情校验
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;
        return true;
    }

    protected override bool OnPlotOver()
    {

        m_State = PlotState.End;

        // The panel's bool answer is ignored, so any response finishes the plot.
        m_ResultData.m_YesOrNoBackCall = delegate(bool b)
        {
            FinishPlot();
        };

        // OnPlotCalculate in this class always returns true, so the removal path below is not
        // reached here.
        if ( OnPlotCalculate() )
        {
            DisposeResultForm();
            UIEventCenter.Instance.EventSend( UIEventID.UIEventID_GameOverTips, new GameOverTipsEvent( m_ResultData ) );
            UIEventCenter.Instance.EventSend( UIEventID.UIEventID_MainInfo, null );
            return true;
        }

        PlotManager.Instance.RemovePlot( this );
        return false;
    }
    #endregion
}

public class PlotReadyRebuildAirport : Plot
{

    public PlotReadyRebuildAirport( int No )
        : base( No, Plot.PlotID.ReadyForRebuildAirport )
    {
       
    }

    //剧情是否可使用检查
    public override bool CheckPlotNecessary()
    {
        return true;
    }

    #region 真实校验

    //剧情校验
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;
        // OnPlotOver calls OnPlotCalculate again, so this notice activation also runs at that
        // point.
        GameManager.GetMapSquareManager().ActiveTypeSquareNotice( MapSquare.MapSquareType.MapSquareType_BrokenAirport, true );

        return true;
    }

    protected override bool OnPlotOver()
    {

        m_State = PlotState.End;

        m_ResultData.m_YesOrNoBackCall = delegate(bool b)
        {
            FinishPlot();
        };

        if ( OnPlotCalculate() )
        {
            DisposeResultForm();
            UIEventCenter.Instance.EventSend( UIEventID.UIEventID_GameOverTips, new GameOverTipsEvent( m_ResultData ) );
            UIEventCenter.Instance.EventSend( UIEventID.UIEventID_MainInfo, null );
            return true;
        }

        PlotManager.Instance.RemovePlot( this );
        return false;
    }
    #endregion
}

public class PlotRebuildAirport : Plot
{

    public PlotRebuildAirport( int No )
        : base( No, Plot.PlotID.ReadyForRebuildAirport )
    {

    }

    //剧情是否可使用检查
    public override bool CheckPlotNecessary()
    {
        // The plot shows up only once the airport rebuild action has been recorded in the manager.
        return AirportPlotMger.Instance.TryGetActionState( AirportPlotMger.AirportAction.Rebuild );
    }

    #region 真实校验

    //剧情校验
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;

        return true;
    }

    protected override bool OnPlotOver()
    {

        m_State = PlotState.End;

        m_ResultData.m_YesOrNoBackCall = delegate(bool b)
        {
            FinishPlot();
        };

        if ( OnPlotCalculate() )
        {
            DisposeResultForm();
            UIEventCenter.Instance.EventSend( UIEventID.UIEventID_GameOverTips, new GameOverTipsEvent( m_ResultData ) );
            UIEventCenter.Instance.EventSend( UIEventID.UIEventID_MainInfo, null );
            return true;
        }

        PlotManager.Instance.RemovePlot( this );
        return false;
    }
    #endregion
}
