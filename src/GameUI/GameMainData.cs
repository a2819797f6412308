/*
 * Plain values for the main page's status bar, filled by the content object and formatted by
 * GameMainUI.RefreshMainData.
 */
namespace GameUI
{
    /// <summary>
    /// 主界面状态栏数据
    /// </summary>
    public class GameMainData : DataBase
    {
        public int Day;
        public int CurrentSurvivors;
        public int MaxSurvivors;
        public int CurrentFoods;
        public int AddFoods;
        public int Danger;
        public int CurrentBuilding;
        public int MaxBuilding;
        public int Happiness;
    }
}
