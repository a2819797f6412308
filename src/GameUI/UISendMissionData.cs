/*
 * Wraps a single mission as open-page data for the dispatch page.
 */
namespace GameUI
{
    /// <summary>
    /// 向派遣界面传递一个任务
    /// </summary>
    public class UISendMissionData : DataBase
    {
        public BaseMission Mission;

        public UISendMissionData(BaseMission mission)
        {
            Mission = mission;
        }
    }
}
