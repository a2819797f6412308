/*
 * Data for the end of a game: the ending type shared by the game over and settlement pages, the
 * settlement texts, and the six information tab texts.
 */
using System.Collections.Generic;

namespace GameUI
{
    /// <summary>
    /// 游戏结束页面与结算页面的数据：结局类型
    /// </summary>
    public class GameSettleBaseData : DataBase
    {
        public GameOverType OverType;

        public GameSettleBaseData(GameOverType overType, bool isGameOver)
        {
            OverType = overType;
        }
    }

    /// <summary>
    /// 结算页面的文字
    /// </summary>
    public class GameSettleData
    {
        public string tag;
        public string textSurvivorInfo;
        public string StrongestSurvivorName;
        /// <summary>
        /// Attributes are stored in tenths; GameSettleView divides each by 10 for display.
        /// </summary>
        public List<int> StrongestSurvivorAttributes = new List<int>();
        public string BuildingText;
        public string textContent;
    }

    /// <summary>
    /// 信息页面六个分页的文字
    /// </summary>
    public class GameInformationData
    {
        /// <summary>
        /// Information shows these in its button order, with ScientistInfo under the fifth tab and
        /// TaskInfo under the sixth.
        /// </summary>
        public string SurvivorInfo;
        public string FoodInfo;
        public string HappinessInfo;
        public string RiskInfo;
        public string TaskInfo;
        public string ScientistInfo;
    }
}
