/// <summary>
/// 章节设置
/// </summary>
public class Chapter
{
    /// <summary>
    /// 游戏难度, 按值转换为 GameData.GameDifficulty
    /// </summary>
    public enum GameDifficulty
    {
        GameDifficulty_Easy,
        GameDifficulty_normal,
        GameDifficulty_Hard,
    }
}
