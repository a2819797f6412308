/*
 * Serializable settings objects. LocalBaseConfig holds the music, sound effect and guide switches.
 * GameGuideConfig groups the guide flags kept with a save into one object per guide category, each
 * holding one bool per guide.
 */
using System;

namespace GameUI
{
    /// <summary>
    /// 本地设置：背景音乐、音效、新手引导的开关（存为LocalBaseConfig.dat）
    /// </summary>
    [Serializable]
    public class LocalBaseConfig
    {
        public bool IsPlayBGM;
        public bool IsPlayAudios;
        public bool IsGameGuide;
    }

    /// <summary>
    /// 新手引导进度：每条引导是否还未出现过（随存档保存为GameGuideN.dat）
    /// </summary>
    [Serializable]
    public class GameGuideConfig
    {
        public GameGuideNewGameConfig newGameConfig;
        public GameGuideSuggestConfig gameGuideSuggestConfig;
        public GameGuideBuildConfig gameGuideBuildConfig;
        public GameGuideTaskConfig gameGuideTaskConfig;
        public GameGuideTaskSettleConfig gameGuideTaskSettleConfig;
        public GameGuideRandomEventConfig gameGuideRandomEventConfig;
        public GameGuideZombiesAttackConfig gameGuideZombiesAttackConfig;
        public GameGuideTaskTipConfig gameGuideTaskTipConfig;
        public GameGuideHappinessConfig gameGuideHappinessConfig;
    }

    /// <summary>
    /// Each group class is marked Serializable too, since GameGuideConfig is serialized together
    /// with the objects its fields hold.
    /// </summary>
    [Serializable]
    public class GameGuideNewGameConfig
    {
        public bool IsNewGame;
    }

    [Serializable]
    public class GameGuideSuggestConfig
    {
        public bool IsFirstSuggest;
    }

    /// <summary>
    /// One flag per building type that has a first-click guide.
    /// </summary>
    [Serializable]
    public class GameGuideBuildConfig
    {
        public bool IsFirstClickPolice;
        public bool IsFirstClickApartment;
        public bool IsFirstClickFarm;
    }

    /// <summary>
    /// One flag per task kind that has a first-time guide.
    /// </summary>
    [Serializable]
    public class GameGuideTaskConfig
    {
        public bool IsFirstScaveng;
        public bool IsFirstRecruit;
        public bool IsFirstDiscover;
        public bool IsFirstRecoverd;
        public bool IsFirstDestroyZombies;
    }

    /// <summary>
    /// Flags for first-time results of a task settlement.
    /// </summary>
    [Serializable]
    public class GameGuideTaskSettleConfig
    {
        public bool IsFirstGetEquip;
        public bool IsFirstGetFood;
        public bool IsFirstInjured;
    }

    [Serializable]
    public class GameGuideRandomEventConfig
    {
        public bool IsFirstNothing;
    }

    [Serializable]
    public class GameGuideZombiesAttackConfig
    {
        public bool IsFirstZombiesAttack;
    }

    [Serializable]
    public class GameGuideTaskTipConfig
    {
        public bool IsFirstRiskChange;
        public bool IsFirstSelect;
    }

    [Serializable]
    public class GameGuideHappinessConfig
    {
        public bool IsFirstHappinessChange;
    }
}
