/*
 * Holds one plot that gives free food on the first meeting and three choice plots that each cost
 * 15 food on yes. The three choices set bHaveLansquenet, add 10 happiness, or set
 * ScienceManager.NapalmBomb.
 */
using UnityEngine;

public class PlotFirstMeet : Plot
{
    public PlotFirstMeet( int No )
        : base( No, Plot.PlotID.FirstMeet )
    {
        m_CD = 7;
    }

    protected override bool OnPlotCalculate()
    {
        // Unity's integer Range excludes the maximum, so the gift is 7 to 15 food.
        int food = UnityEngine.Random.Range( 7, 16 );
        GameData.UpdateFood( food );
        m_ResultData.UpdateAttriItem( AttriType.Food, food );
        return true;
    }
}
public class PlotGiveMeFive : ChoosePlot
{
    public PlotGiveMeFive( int No )
        : base( No, Plot.PlotID.GiveMeFive )
    {
        m_iCost = 15;
    }

    //选择后计算
    protected override void ChooseCalculate( bool yesOrNo )
    {
        if ( yesOrNo )
        {
            GameData.UpdateFood( -m_iCost );
            // The food change is applied to GameData and also recorded in m_ResultData, so the
            // result view shows the cost.
            m_ResultData.UpdateAttriItem( AttriType.Food, -m_iCost );
            GameManager.GetGameManager().bHaveLansquenet = true;
        }

        // Every choice plot here maps yes to branch 1 and no to branch 2. A no leaves food and
        // flags unchanged.
        _BranchID = yesOrNo ? 1 : 2;
    }
}

public class PlotHaveHappy : ChoosePlot
{
    public PlotHaveHappy( int No )
        : base( No, Plot.PlotID.HaveFun )
    {
        m_iCost = 15;
    }

	protected override void ChooseCalculate(bool yesOrNo)
	{
        if ( yesOrNo )
        {
            GameData.UpdateFood( -m_iCost);
			m_ResultData.UpdateAttriItem(AttriType.Food, -m_iCost);
            GameData.UpdateHappiness( 10 );
            m_ResultData.UpdateAttriItem( AttriType.Happiness, 10 );
        }

        _BranchID = yesOrNo ? 1 : 2;
    }
}

public class PlotNapalmBomb : ChoosePlot
{
    public PlotNapalmBomb( int No )
        : base( No, Plot.PlotID.NapalmBomb )
    {
        m_iCost = 15;
    }
	protected override void ChooseCalculate(bool yesOrNo)
	{
        if ( yesOrNo )
        {
            GameData.UpdateFood( -m_iCost );
            ScienceManager.NapalmBomb = true;
            m_ResultData.UpdateAttriItem( AttriType.Food, -m_iCost );
        }
        _BranchID = yesOrNo ? 1 : 2;
    }
}
