/*
 * Carries the player, date, city name and the chosen weapon, city size and difficulty into the
 * quick-start page.
 */
namespace GameUI
{
    /// <summary>
    /// 快速开始界面的数据
    /// </summary>
    public class QuickGameData : DataBase
    {
        public Player Player;
        public string Date;
        public string CityName;
        public int Weapon;
        public int CitySize;
        public int GameDifficult;
    }
}
