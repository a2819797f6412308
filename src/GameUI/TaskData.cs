namespace GameUI
{
    /// <summary>
    /// 任务界面的数据：当前地块
    /// </summary>
    public class TaskData
    {
        public MapSquare MapSquare;
    }
}
