/*
 * Carries a clicked map square's position and side to a page.
 */
namespace GameUI
{
    /// <summary>
    /// 地图上点击的地块：位置，以及是否在左侧（任务界面放到另一侧）
    /// </summary>
    public class BuildClickData : DataBase
    {
        public bool isLeft;
        public int posX;
        public int posY;
    }
}
