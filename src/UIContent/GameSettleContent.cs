/*
 * Builds the end-of-game summary for the settle screen. RequireData reads a title keyed by the
 * game-over type, a list of at least ten labels and a list of at least six building labels. From
 * these it assembles a rich-text report of kill, mission and attack counts, survivors, section
 * headers and scientist achievements. It also fills separate fields with counts per job, the
 * strongest survivor's name and positive attributes, and counts per building category. All results
 * go into one reused GameSettleData, which is returned to the caller.
 */
using GameUI;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace UIContent
{
    public class GameSettleContent : GameContent
    {
        #region Unit_Data

        /// <summary>
        /// Reused on every call; each field set below is overwritten, and the attribute list is
        /// cleared before it is refilled.
        /// </summary>
        private GameSettleData _gameSettleData = new GameSettleData();
        private GameSettleView _view = null;
        /// <summary>
        /// Hex color used in the rich-text color tag around each numeric value in the report.
        /// </summary>
        private string ColorNumber = "#F4E1C3";
        private string wordSpace = "  ";
        /// <summary>
        /// The report's line spacing comes from these: one newline ends a stat line, two leave a
        /// blank line before the next block.
        /// </summary>
        private string wordTurnSingleLine = "\n";
        private string wordTurnDoubleLine = "\n\n";
        #endregion
        public GameSettleContent(UIBehaviour view) : base(view)
        {
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            base.GetView(view);
            _view = view as GameSettleView;
        }

        protected override void AddEventListener()
        {
            base.AddEventListener();
        }

        protected override void RemoveEventListener()
        {
            base.RemoveEventListener();
        }
        #endregion

        #region Public_Go

        public GameSettleData RequireData(GameOverType type)
        {
            // The title key is the enum member's name, as in the game-over texts.
            _gameSettleData.tag = GameManager.GetConfigManager().GetGameSettleTitle(type.ToString());

            // Indexes 0 to 9 are read below, so fewer than ten labels throws
            // ArgumentOutOfRangeException.
            List<string> textContent = GameManager.GetConfigManager().GetGameSettleTextTag();
            // Indexes 0 to 5 are read for the building line, so at least six entries are required.
            List<string> textAmountItem = GameManager.GetConfigManager().GetBuildingAmountItem();

            StringBuilder sb = new StringBuilder();

            int contentNumber = textContent.Count;

            // Each stat line is a label, two spaces, the value in a color tag, and a newline. For
            // example, label "Kills" with 12 kills gives "\nKills  <color=#F4E1C3>12</color>\n".
            // Only this first line starts with an extra newline.
            sb.Append(string.Format(wordTurnSingleLine + textContent[0] + wordSpace + "<color=" + ColorNumber + ">" + GameData.KillZombiesCount.ToString() + "</color>" + wordTurnSingleLine));
            sb.Append(string.Format(textContent[1] + wordSpace + "<color=" + ColorNumber + ">" + GameData.ComplatedMissionCount.ToString() + "</color>" + wordTurnSingleLine));
            sb.Append(string.Format(textContent[2] + wordSpace + "<color=" + ColorNumber + ">" + GameData.ZombiesGroupAtkCount.ToString() + "</color>" + wordTurnSingleLine));
            // The double newline ends the combat block with a blank line.
            sb.Append(string.Format(textContent[3] + wordSpace + "<color=" + ColorNumber + ">" + GameData.ZombiesRandomAtkCount.ToString() + "</color>" + wordTurnDoubleLine));

            sb.Append(string.Format(textContent[4] + wordSpace + "<color=" + ColorNumber + ">" + UIDataPackaging.RoomLiveSurvivor.ToString() + "</color>" + wordTurnSingleLine));
            // Labels 5, 6 and 7 are headers with no value in this text and are followed by three
            // newlines; their data goes into textSurvivorInfo, the strongest-survivor fields and
            // BuildingText instead.
            sb.Append(string.Format(textContent[5] + wordTurnDoubleLine + wordTurnSingleLine));

            StringBuilder jobCounts = new StringBuilder();

            // Six "name:count" pairs, each followed by one space except the last, in a fixed
            // order: police, explorer, scientist, worker, leader, free. For example, two police
            // give "<police name>:2 " at the start.
            jobCounts.AppendFormat(UIDataPackaging.GetJobNameByClass(Player.PlayerClass.PlayerClass_Police) + ":{0} " +
                UIDataPackaging.GetJobNameByClass(Player.PlayerClass.PlayerClass_Explorer) + ":{1} " +
                UIDataPackaging.GetJobNameByClass(Player.PlayerClass.PlayerClass_Scientist) + ":{2} " +
                UIDataPackaging.GetJobNameByClass(Player.PlayerClass.PlayerClass_Worker) + ":{3} " +
                UIDataPackaging.GetJobNameByClass(Player.PlayerClass.PlayerClass_Leader) + ":{4} " +
                UIDataPackaging.GetJobNameByClass(Player.PlayerClass.PlayerClass_Free) + ":{5}",
                UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Police),
                UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Explorer),
                UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Scientist),
                UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Worker),
                UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Leader),
                UIDataPackaging.GetJobCount(Player.PlayerClass.PlayerClass_Free));
            _gameSettleData.textSurvivorInfo = jobCounts.ToString();

            sb.Append(string.Format(textContent[6] + wordTurnDoubleLine + wordTurnSingleLine));
            var player = UIDataPackaging.GetStrongestPlayer();
            _gameSettleData.StrongestSurvivorName = player.m_strName;
            // Clearing is required because the data object is reused; without it, a second call
            // would add to the previous survivor's values.
            _gameSettleData.StrongestSurvivorAttributes.Clear();
            // Only attributes above zero are added, in the order attack, scavenger, scientist,
            // builder, leader. The list can therefore hold zero to five numbers and does not
            // record which attribute each one is.
            if (player.GetAttack(true) > 0) _gameSettleData.StrongestSurvivorAttributes.Add(player.GetAttack(true));
            if (player.GetScavenger(true) > 0) _gameSettleData.StrongestSurvivorAttributes.Add(player.GetScavenger(true));
            if (player.GetScientist(true) > 0) _gameSettleData.StrongestSurvivorAttributes.Add(player.GetScientist(true));
            if (player.GetBuilder(true) > 0) _gameSettleData.StrongestSurvivorAttributes.Add(player.GetBuilder(true));
            if (player.GetLeader(true) > 0) _gameSettleData.StrongestSurvivorAttributes.Add(player.GetLeader(true));
            sb.Append(string.Format(textContent[7] + wordTurnDoubleLine + wordTurnSingleLine));
            StringBuilder buildingCounts = new StringBuilder();

            // Each building label is followed directly by its count and a space. Apartments and
            // houses share slot 1, and police and fire stations share slot 2. For example, 3
            // apartments and 2 houses show 5 in slot 1.
            buildingCounts.AppendFormat(textAmountItem[0] + "{0} " +
                textAmountItem[1] + "{1} " +
                textAmountItem[2] + "{2} " +
                textAmountItem[3] + "{3} " +
                textAmountItem[4] + "{4} " +
                textAmountItem[5] + "{5} ", UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_Farm),
                UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_Apartment) + UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_House),
                UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_Police) + UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_Firestation),
                UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_Hospital),
                UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_Research),
                UIDataPackaging.GetBuildCount(MapSquare.MapSquareType.MapSquareType_School));
            _gameSettleData.BuildingText = buildingCounts.ToString();


            // The achievement count is shown as a stat line; label 9 then heads the list of
            // achievements.
            sb.Append(string.Format(textContent[8] + wordSpace + "<color=" + ColorNumber + ">" + UIDataPackaging.CurrentScientistAchievement.Count.ToString() + "</color>" + wordTurnSingleLine));

            sb.Append(string.Format(textContent[9] + wordTurnSingleLine));

            var list = UIDataPackaging.CurrentScientistAchievement;
            int len = list.Count;
            for (int index = 0; index < len; index++)
            {
                // Each achievement goes on its own line; with no achievements, only the header is
                // written.
                sb.Append(string.Format(wordTurnSingleLine + list[index]));
            }

            // The full report is stored only now, after every section has been appended.
            _gameSettleData.textContent = sb.ToString();
            return _gameSettleData;
        }
        #endregion

    }
}
