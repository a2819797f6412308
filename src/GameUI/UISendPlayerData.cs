/*
 * Wraps a single player as open-page data for a page that needs one.
 */
namespace GameUI
{
    /// <summary>
    /// 向界面传递一个角色
    /// </summary>
    public class UISendPlayerData : DataBase
    {
        public Player Player;

        public UISendPlayerData(Player player)
        {
            Player = player;
        }
    }
}
