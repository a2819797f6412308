/// <summary>
/// 游戏结局, 名字同时是 PlayerPrefs 与文本的键
/// </summary>
public enum GameOverType
{
    Lose_AllDeath,
    Lose_LostSquare,
    Win_OccupationAll,
    Win_AirportAway,
    Win_BuildConstitution,
    Win_DestroyMotherNest,
}
