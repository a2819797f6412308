/// <summary>
/// 存档与读档页面的文字标签（键同时用于配置文字）
/// </summary>
public enum LoadSaveType
{
    Normal,
    Describe2,
    Auto,
    Manual,
}

/// <summary>
/// 存档与读档页面的数据：每个存档位的信息
/// </summary>
public class LoadOrSaveGameData
{
    public SaveInfo[] saveInfos;
}
