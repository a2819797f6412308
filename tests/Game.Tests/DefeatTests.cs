using System.Linq;
using UnityEngine;
using Xunit;

public class DefeatTests
{
    [Fact]
    public void FewerThanThreeSurvivorsEndTheGame()
    {
        GameDriver game = new GameDriver();
        GameDriver.NewGame(0, 0, 1);
        foreach (Player p in GameManager.GetPlayerManager().m_listPlayer.Skip(2))
            p.UpdatePlayerState(Player.PlayerState.PlayerState_Death);

        game.PlayDay();

        Assert.Equal(GameOverType.Lose_AllDeath, game.Over);
    }

    [Fact]
    public void FewerThanThreeHeldSquaresEndTheGame()
    {
        GameDriver game = new GameDriver();
        GameDriver.NewGame(0, 0, 1);
        MapSquareManager map = GameManager.GetMapSquareManager();
        map.OnLoseSquares(map.m_listHaveSquare[0]);
        map.OnLoseSquares(map.m_listHaveSquare[0]);

        game.PlayDay();

        Assert.Equal(GameOverType.Lose_LostSquare, game.Over);
    }

    [Fact]
    public void WinEndingsAreCountedAndReadBack()
    {
        new GameDriver();
        GameDriver.NewGame(0, 0, 1);
        GameManager gm = GameManager.GetGameManager();

        gm.CallGameOver(GameOverType.Win_AirportAway);
        gm.CallGameOver(GameOverType.Win_AirportAway);

        Assert.Equal(2, PlayerPrefs.GetInt("Win_AirportAway"));
        Assert.Equal(new[] { false, true, false, false }, gm.GetGameAchievement().Select(a => a.Value));
        Assert.Equal(GameOverType.Win_OccupationAll, gm.GetGameAchievement()[0].Key);
    }
}
