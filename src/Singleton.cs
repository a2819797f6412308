/// <summary>
/// 全局唯一的管理器: 第一次用到时创建
/// </summary>
public class Singleton<T> where T : class, new()
{
    static T s_Instance;
    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new T();
            }
            return s_Instance;
        }
    }
}
