/*
 * Declares the enums the UI layer keys on: pages, the login or game scene state, guide steps,
 * sprite atlas kinds and pop-up text keys. Renaming a UIPage member changes the prefab, the page
 * class and the text entry it resolves to, all at once.
 */
namespace GameUI
{
    /// <summary>
    /// 界面：名字同时是预制体名、界面类名和配置文字的键
    /// </summary>
    public enum UIPage
    {
        AssignPerson,
        GameAchievementView,
        GameGuide,
        GameMainUI,
        GameOverTips,
        GameOverView,
        GameSettleView,
        Information,
        LoadGameData,
        Loading,
        LoginUI,
        PopUpWindowsUI,
        QuickGame,
        RandomEventView,
        SaveGameData,
        SetUI,
        ShowPlots,
        SurvivorDetail,
        SurvivorInformation,
        Task,
        TaskSettleView,
        ZombiesAttack,
    }

    /// <summary>
    /// 游戏状态：登录场景 / 游戏场景
    /// </summary>
    public enum GameState
    {
        Login,
        Game,
    }

    /// <summary>
    /// 新手引导类型（数值即引导配置中的类型编号）
    /// </summary>
    public enum GuideType
    {
        /// <summary>
        /// NEW_GAME is pinned to 0, so the later members are numbered 1 through 8 in declaration
        /// order. Inserting or reordering members shifts the numbers matched against the guide
        /// config.
        /// </summary>
        NEW_GAME = 0,
        SUGGEST,
        BUILD,
        TASK,
        TASK_SETTLE,
        EVENT_NOTHING,
        ZOMBIES_ATTACK,
        TASK_TIP,
        HAPPINESS,
    }

    /// <summary>
    /// 图集类型
    /// </summary>
    public enum LoadSpriteType
    {
        TASKEQUIPICON,
        ROLE,
        OTHER,
        BUILDICON,
        EQUIP,
    }

    /// <summary>
    /// 弹窗文字的键
    /// </summary>
    public enum PopMessageDataType
    {
        SaveGame,
    }
}
