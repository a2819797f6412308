/*
 * Supplies the achievement view with text and data. It reads page titles and achievement names
 * from ConfigManager, reads the description text by key, and asks the game manager for the
 * achievement list.
 */
using GameUI;
using System.Collections.Generic;
using UnityEngine;

namespace UIContent
{
    public class GameAchievementContent : GameContent
    {
        GameAchievementView _view;

        public GameAchievementContent(UIBehaviour view) : base(view)
        {

        }

        protected override void GetView(UIBehaviour view)
        {
            base.GetView(view);
            _view = view as GameAchievementView;
        }

        protected override void AddEventListener()
        {
            base.AddEventListener();
        }
        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
        }

        public string GetPageTitle(string type)
        {
            return ConfigManager.Instance.GetGameUIPageNameText(type);
        }

        public string GetAchivementName(string tag)
        {
            return ConfigManager.Instance.GetGameSettleTitle(tag);
        }

        /// <summary>
        /// Each pair links a game-over type to a flag, exactly as the game manager returns it.
        /// </summary>
        public List<KeyValuePair<GameOverType, bool>> RequirData()
        {
           return GameManager.GetGameManager().GetGameAchievement();
        }

        public string GetChievementDescribeText()
        {
            // The description always uses this fixed text key.
            string key = "Tag_Achievement";
            return GameText.GetTextByType(key);
        }
    }
    
}
