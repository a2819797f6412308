/// <summary>
/// 城镇属性
/// </summary>
public class Thing
{
    /// <summary>
    /// 城镇大小, 值为 GameData.G_CfgCitySize 的下标
    /// </summary>
    public enum CityType
    {
        CityType_Small,
        CityType_Middle,
        CityType_Large,
    }
}
