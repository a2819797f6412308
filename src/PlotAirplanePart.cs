/*
 * Offers to trade food for an airplane part. It is listed only when the base check passes and the
 * airport manager allows the part action. Calculation succeeds only while GameData.MoreFoodThan
 * confirms enough food for the cost.
 */
using UnityEngine;

public class PlotAirplanePart : ChoosePlot
{
    public PlotAirplanePart( int No )
        : base( No, Plot.PlotID.SellAirplanePart )
    {
        m_iCost = 20;
    }

    //剧情是否可使用检查
    public override bool CheckPlotNecessary()
    {
        return base.CheckPlotNecessary() && AirportPlotMger.Instance.CanExeAction( AirportPlotMger.AirportAction.GotPart );
    }

    #region 真实校验

    //剧情校验
    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;
        base.OnPlotCalculate();

        return GameData.MoreFoodThan( m_iCost );
    }

    //选择后计算
    protected override void ChooseCalculate( bool yesOrNo )
    {
        if ( yesOrNo )
        {
            GameData.UpdateFood( -m_iCost );
            AirportPlotMger.Instance.UpdateActionState( AirportPlotMger.AirportAction.GotPart, true );
        }

        // Yes leads to branch 1 and no to branch 2, replacing the branch 0 set before the choice.
        _BranchID = yesOrNo ? 1 : 2;
    }

    #endregion
}
