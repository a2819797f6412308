/// <summary>
/// 每日运行对象：任务、剧情、僵尸行动。
/// Run 返回 true 表示等待玩家操作，之后由 Finish 调用 GameManager.GoNext 继续。
/// </summary>
public interface IRun
{
    bool Run(int day);
}
