/*
 * Backs the quick-start screen that sets up a new game. RequirQuickGameData creates the lead
 * player through CreateGameManager, applies a male police default, and fills in the city date and
 * a random city name. The other methods edit that player or the reused QuickGameData.
 * SetGameDetail finally passes the city name, size and difficulty to CreateGameManager.
 */
using GameUI;
using UnityEngine;

namespace UIContent
{
    public class QuickGameContent : GameContent
    {
        #region Unit_Data

        /// <summary>
        /// Holds the choices made on the screen until SetGameDetail passes the city settings on.
        /// </summary>
        private QuickGameData _quickGameData = new QuickGameData();
        private QuickGame _view = null;
        #endregion

        public QuickGameContent(UIBehaviour view) : base(view)
        {         
        }
        #region Override_Go

        protected override void GetView(UIBehaviour view)
        {
            _view = (QuickGame)view;
        }
        #endregion

        #region Public_Go

        public QuickGameData RequirQuickGameData()
        {
            // Player is set only here, so the name, sex, class and image methods act on the player
            // created by the latest call.
            _quickGameData.Player = CreateGameManager.UICreateLeadPlayer();
            // The default sex and class are applied through CreateGameManager right after the
            // player is created.
            CreateGameManager.UISetLeadPlayerClass(Player.PlayerSex.PlayerSex_Male, Player.PlayerClass.PlayerClass_Police);
            _quickGameData.Date = CreateGameManager.m_CityDate;
            _quickGameData.CityName = CreateGameManager.RandomCityName();
            return _quickGameData;
        }

        public string RamdomRoleName()
        {
            // The random name is stored on the player and also returned, so the view can show it.
            _quickGameData.Player.m_strName = CreateGameManager.RandomName();
            return _quickGameData.Player.m_strName;
        }

        public void SetRoleName(string name)
        {
            _quickGameData.Player.m_strName = name;
        }

        public void SetSex(Player.PlayerSex sex)
        {
            _quickGameData.Player.m_Sex = sex;
            // Changing the sex, or the class below, re-randomises the player's image through
            // RandomFigure.
            RandomFigure();
        }

        public void SetProffesion(Player.PlayerClass proffesion)
        {
            _quickGameData.Player.m_Class = proffesion;
            RandomFigure();
        }

        public void SetWeapon(int weaponindex)
        {
            _quickGameData.Weapon = weaponindex;
            // The weapon index is stored and applied to the lead player's equipment at once.
            CreateGameManager.UISetLeadPlayerEquip(_quickGameData.Weapon);
        }
        public string RandomCityName()
        {
            _quickGameData.CityName = CreateGameManager.RandomCityName();
            return _quickGameData.CityName;
        }

        public void SetCityName(string cityname)
        {
            _quickGameData.CityName = cityname;
        }

        public void SetCitySize(int size)
        {
            // Stored only; it takes effect when SetGameDetail runs.
            _quickGameData.CitySize = size;
        }

        public void SetGameDifficult(int difficult)
        {
            _quickGameData.GameDifficult = difficult;
        }

        public void RandomFigure()
        {
            CreateGameManager.RandomPlayerImage(_quickGameData.Player);
        }

        public void SetGameDetail()
        {
            // Size and difficulty are passed as stored; if they were never set, they keep
            // QuickGameData's initial values.
            CreateGameManager.SetCityAttribute(_quickGameData.CityName, _quickGameData.CitySize, _quickGameData.GameDifficult);
        }
        #endregion

    }
}
