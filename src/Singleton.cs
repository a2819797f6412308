/// <summary>
/// 全局唯一的管理器: 第一次用到时创建
/// </summary>
public class Singleton<T> where T : class, new()
{
    static T m_Instance;
    public static T Instance
    {
        get
        {
            // Created on the first Instance read and reused afterwards; T needs a public
            // parameterless constructor.
            if (m_Instance == null)
            {
                m_Instance = new T();
            }
            return m_Instance;
        }
    }
}
