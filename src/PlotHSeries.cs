/*
 * Defines unrest plots that trigger when happiness falls below a threshold set for each plot. The
 * shared base class stores the threshold and checks it, and each subclass applies its effect in
 * OnPlotCalculate and picks branch 0. Effects range from nothing, to lost food, to a group strike
 * started through the mission manager, to one player's death. The food and death effects are also
 * recorded in m_ResultData so the result view can show them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class HappinessPlot : Plot
{
    public HappinessPlot( int No, Plot.PlotID id, int triggerHappiness )
        : base( No, id )
    {
        TriggerHappiness = triggerHappiness;
    }

    //仅仅是外部确认是否可用
    public int TriggerHappiness
    {
        get;
        protected set;
    }

    public override bool CheckPlotNecessary()
    {
        // The comparison is strict, so at exactly 40 happiness the dissatisfied plot does not
        // trigger. This replaces the base Plot check rather than extending it.
        return GameData.G_iHappiness < TriggerHappiness;
    }
}

public class HPlotDissatisfied : HappinessPlot
{
    public HPlotDissatisfied( int No )
        : base( No, Plot.PlotID.Dissatisfied, 40 )
    {
    }

    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;

        return true;
    }
}
public class HPlotFoodSteal : HappinessPlot
{
    public HPlotFoodSteal( int No )
        : base( No, Plot.PlotID.FoodSteal, 50 )
    {
        m_CD = 5;
    }

    protected override bool OnPlotCalculate()
    {
        // Takes 10 to 25 percent of current food, rounded up, with a minimum of 2. For example, 30
        // food and a roll of 0.2 give ceil(6.0) = 6, so food drops to 24. The value is negative
        // because it is a change.
        int food = -Mathf.Max( Mathf.CeilToInt( UnityEngine.Random.Range( 0.1f, 0.25f ) * GameData.G_iFoods ), 2 );
        GameData.UpdateFood( food );
        m_ResultData.UpdateAttriItem( AttriType.Food, food );
        _BranchID = 0;

        return true;
    }
}
public class HPlotGroupStrike : HappinessPlot
{
    public HPlotGroupStrike( int No )
        : base( No, Plot.PlotID.GroupStrike, 20 )
    {
        m_CD = 7;
    }

    protected override bool OnPlotCalculate()
    {
        _BranchID = 0;
        GameManager.GetMissionManager().CallGroupStrike();

        return true;
    }
}
public class HPlotMurder : HappinessPlot
{
    public HPlotMurder( int No )
        : base( No, Plot.PlotID.Murder, 20 )
    {
        m_CD = 7;
    }

    protected override bool OnPlotCalculate()
    {
        // Prefers a healthy victim and falls back to an injured one. If neither list has anyone,
        // the plot fails with false and nothing changes.
        List<Player> list = GameManager.GetPlayerManager().GetHealthPlayers();
        if ( Tools.IsListNullOrEmpty( list ) )
        {
            list = GameManager.GetPlayerManager().GetInjuredPlayer();
        }

        if ( Tools.IsListNullOrEmpty( list ) )
        {
            return false;
        }

        Player p = Tools.RandomListItem( list );
        p.UpdatePlayerState( Player.PlayerState.PlayerState_Death );
        m_ResultData.UpdateAttriItem( AttriType.Death, 1 );
        m_ResultData.m_DeathPlayers.Add( p );
        _BranchID = 0;

        return true;
    }
}

public class HPlotSuicide : HappinessPlot
{
    public HPlotSuicide( int No )
        : base( No, Plot.PlotID.Suicide, 20 )
    {
        m_CD = 7;
    }

    protected override bool OnPlotCalculate()
    {

        List<Player> list = GameManager.GetPlayerManager().GetHealthPlayers();
        if ( Tools.IsListNullOrEmpty( list ) )
        {
            list = GameManager.GetPlayerManager().GetInjuredPlayer();
        }

        if ( Tools.IsListNullOrEmpty( list ) )
        {
            return false;
        }

        Player p = Tools.RandomListItem( list );
        p.UpdatePlayerState( Player.PlayerState.PlayerState_Death );
        m_ResultData.UpdateAttriItem( AttriType.Death, 1 );
        m_ResultData.m_DeathPlayers.Add( p );
        _BranchID = 0;

        return true;
    }
}
