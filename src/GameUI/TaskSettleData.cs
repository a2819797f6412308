namespace GameUI
{
    /// <summary>
    /// 结算界面（任务结算、随机事件）的数据
    /// </summary>
    public class TaskSettleData
    {
        public FormData FormData;
    }
}
