/// <summary>
/// 游戏内日志
/// </summary>
public class GuiLog
{
    public static void Log(string msg)
    {
        Tools.Log(msg);
    }
}
