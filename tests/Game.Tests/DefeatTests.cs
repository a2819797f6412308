/*
 * Starts a game, pushes it below a loss threshold, then ends the day and checks the GameOverType
 * that the driver's GameOver listener caught.
 */
using System.Linq;
using Xunit;

public class DefeatTests
{
    [Fact]
    public void FewerThanThreeSurvivorsEndTheGame()
    {
        GameDriver game = new GameDriver();
        GameDriver.NewGame(0, 0, 1);
        // Every survivor after the first two dies, which leaves two.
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
        // Index 0 is passed on each call.
        map.OnLoseSquares(map.m_listHaveSquare[0]);
        map.OnLoseSquares(map.m_listHaveSquare[0]);

        game.PlayDay();

        Assert.Equal(GameOverType.Lose_LostSquare, game.Over);
    }
}
