/*
 * Tags each survivor on the settlement screen as dead, hurt or recruited.
 */
namespace GameUI
{
    /// <summary>
    /// 结算界面里幸存者的标记：死亡、受伤、招募
    /// </summary>
    public enum SurvivorType
    {
        DIE,
        HURT,
        RECRUIT,
    }
}
