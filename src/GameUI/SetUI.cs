/*
 * Settings page with three on/off toggles (background music, game sound, game guide) and Save,
 * Quit and Return buttons. BindGameObject finds the widgets under the page root. EventBind wires
 * each button to its own handler and to the shared click sound. ShowPage sets which buttons are
 * visible from the current game state, then brings the toggles in line with UIGameConfig. A toggle
 * click flips a local bool and pushes the new value to its check-mark image, to GameAudioManager
 * where sound is involved, and to UIGameConfig, so all three stay in step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// 设置界面
    /// </summary>
    public class SetUI : UIBehaviour
    {
        #region 组件
        /// <summary>
        /// Each toggle row has a Select button and an ImgGou image; the image's enabled flag is
        /// what shows the option as on or off.
        /// </summary>
        Button btnBGMSelect, btnGameSoundSelect, btnGameGuideSelect;
        Button btnSaveGame, btnQuitGame, btnReturn;
        Image imgBGMGou, imgGameSoundGou, imgGameGuideGou;
        #endregion

        #region 变量命名
        /// <summary>
        /// Local copies of the three settings, starting as true. InitPage compares them with
        /// UIGameConfig on every show and calls a setter only where they differ.
        /// </summary>
        bool isBGMOpen = true;
        bool isGameSound = true;
        bool isGameGuide = true;
        #endregion

        #region 重写方法
        /// <summary>
        /// 重写绑定一个物体的方法
        /// </summary>
        protected override void BindGameObject()
        {
            base.BindGameObject();
            // All three toggle rows sit under the Content child and use the same child names,
            // Select and ImgGou, so only the parent transform changes from row to row.
            Transform con = Bind<Transform>(iu, "Content");

            //BGM
            var bgm = Bind<Transform>(con, "BGM");
            btnBGMSelect = Bind<Button>(bgm, "Select");
            imgBGMGou = Bind<Image>(bgm, "ImgGou");

            //GameSound
            var gamesound = Bind<Transform>(con, "GameSound");
            btnGameSoundSelect = Bind<Button>(gamesound, "Select");
            imgGameSoundGou = Bind<Image>(gamesound, "ImgGou");

            //GameGuide
            var gameguide = Bind<Transform>(con, "GameGuide");
            btnGameGuideSelect = Bind<Button>(gameguide, "Select");
            imgGameGuideGou = Bind<Image>(gameguide, "ImgGou");

            // The three page buttons hang directly off the page root, not under Content.
            btnSaveGame = Bind<Button>(iu, "BtnSaveGame");
            btnQuitGame = Bind<Button>(iu, "BtnQuitGame");
            btnReturn = Bind<Button>(iu, "BtnReturn");
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            // The title text is looked up in config by the page enum's name, here "SetUI".
            Bind<Text>(iu, "TxtTag").text = ConfigManager.Instance.GetGameUIPageNameText(UIPage.SetUI.ToString());
        }


        /// <summary>
        /// In the Login game state only Quit is visible. In any other state Save and Return are
        /// shown and Quit is hidden.
        /// </summary>
        public void InitButtonState()
        {
            if (UISingletonBase<GameUIManager>.Instance.gameState == GameState.Login)
            {
                SwitchButton(false);
            }
            else
            {
                SwitchButton(true);
            }
        }
        /// <summary>
        /// 按钮状态方法
        /// </summary>
        /// <param name="state"></param>
        void SwitchButton(bool state)
        {
            // Quit always takes the opposite visibility of Save and Return, so exactly one of the
            // two groups is shown.
            btnSaveGame.gameObject.SetActive(state);
            btnQuitGame.gameObject.SetActive(!state);
            btnReturn.gameObject.SetActive(state);
        }


        /// <summary>
        /// 事件绑定方法
        /// </summary>
        protected override void EventBind()
        {
            base.EventBind();
            // Each button gets its own handler first and the click sound second, so the handler is
            // called before the sound.
            btnBGMSelect.onClick.AddListener(BGMClick);
            btnGameSoundSelect.onClick.AddListener(GameSoundClick);
            btnGameGuideSelect.onClick.AddListener(GameGuideClick);
            btnQuitGame.onClick.AddListener(BtnQuitGameClick);
            btnSaveGame.onClick.AddListener(BtnSaveGameClick);
            btnReturn.onClick.AddListener(BtnReturnClick);

            btnReturn.onClick.AddListener(ButtonClickAudio);
            btnBGMSelect.onClick.AddListener(ButtonClickAudio);
            btnGameSoundSelect.onClick.AddListener(ButtonClickAudio);
            btnGameGuideSelect.onClick.AddListener(ButtonClickAudio);
            btnQuitGame.onClick.AddListener(ButtonClickAudio);
            btnSaveGame.onClick.AddListener(ButtonClickAudio);
        }
        /// <summary>
        /// 事件解绑
        /// </summary>
        protected override void EventRemove()
        {
            base.EventRemove();
            // RemoveAllListeners also drops the ButtonClickAudio listeners added in EventBind.
            btnBGMSelect.onClick.RemoveAllListeners();
            btnGameSoundSelect.onClick.RemoveAllListeners();
            btnGameGuideSelect.onClick.RemoveAllListeners();
            btnQuitGame.onClick.RemoveAllListeners();
            btnSaveGame.onClick.RemoveAllListeners();
        }
        #endregion

        #region 逻辑方法      
        /// <summary>
        /// BGM逻辑
        /// </summary>
        void BGMClick()
        {
            // The flag is flipped first and the new value is then pushed everywhere. For example,
            // starting from true, one click sets it to false, turns the music off and hides the
            // check mark.
            isBGMOpen = !isBGMOpen;
            SetBGM(isBGMOpen);
        }

        void SetBGM(bool state)
        {
            // The check mark, the audio player and the stored config are changed together;
            // InitPage relies on UIGameConfig holding the latest value.
            imgBGMGou.enabled = state;
            UISingletonBase<GameAudioManager>.Instance.SetBGM(state);
            UISingletonBase<UIGameConfig>.Instance.SetBGMState(state);
        }

        /// <summary>
        /// GameSound逻辑
        /// </summary>
        void GameSoundClick()
        {
            isGameSound = !isGameSound;
            SetGameSound(isGameSound);
        }

        void SetGameSound(bool state)
        {
            imgGameSoundGou.enabled = state;
            // Game sound goes through SetAudioClip on the audio manager and SetAudiosState on the
            // config.
            UISingletonBase<GameAudioManager>.Instance.SetAudioClip(state);
            UISingletonBase<UIGameConfig>.Instance.SetAudiosState(state);
        }

        /// <summary>
        /// GameGuide逻辑
        /// </summary>
        void GameGuideClick()
        {
            isGameGuide = !isGameGuide;
            SetGameGuide(isGameGuide);
        }

        void SetGameGuide(bool state)
        {
            // The guide setting has no audio side, so only the check mark and the config change.
            imgGameGuideGou.enabled = state;
            UISingletonBase<UIGameConfig>.Instance.SetGameGuideState(state);
        }

        /// <summary>
        /// 保存逻辑
        /// </summary>
        void BtnSaveGameClick()
        {
            // Save opens the SaveGameData page without closing this page.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SaveGameData, true);
        }

        /// <summary>
        /// 退出游戏逻辑
        /// </summary>
        void BtnQuitGameClick()
        {
            // Application.Quit closes a built player and has no effect inside the Unity editor.
            Application.Quit(); //退出游戏
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        void BtnReturnClick()
        {
            // The guide config is saved before the page switch below, so it is written before
            // Loading opens.
            UISingletonBase<UIGameConfig>.Instance.SaveGameGuideConfig(3);

            // Return closes this page and then opens the Loading page.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SetUI, false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Loading, true);
        }
        /// <summary>
        /// 退出按钮
        /// </summary>
        protected override void BtnCloseClick()
        {
            // The close button only hides this page; unlike Return, it neither saves the guide
            // config nor opens Loading.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SetUI, false);
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        public override void ShowPage(DataBase data)
        {
            // Buttons are set before the page is activated and the toggles are synced after it.
            // The data argument is not used.
            InitButtonState();
            iu.gameObject.SetActive(true);
            InitPage();
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        void InitPage()
        {
            //音效初始化
            if (isBGMOpen != UISingletonBase<UIGameConfig>.Instance.IsPlayBGM)
            {
                // A setter runs only on a mismatch, so opening the page does not resend unchanged
                // values. For example, a local true against a stored false sets the flag to false,
                // and SetBGM(false) stops the music and hides the mark.
                isBGMOpen = UISingletonBase<UIGameConfig>.Instance.IsPlayBGM;
                SetBGM(isBGMOpen);
            }

            if (isGameSound != UISingletonBase<UIGameConfig>.Instance.IsPlayAudios)
            {
                isGameSound = UISingletonBase<UIGameConfig>.Instance.IsPlayAudios;
                SetGameSound(isGameSound);
            }

            if (isGameGuide != UISingletonBase<UIGameConfig>.Instance.IsGameGuide)
            {
                isGameGuide = UISingletonBase<UIGameConfig>.Instance.IsGameGuide;
                SetGameGuide(isGameGuide);
            }
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public override void HidePage()
        {
            // Every hide asks UIGameConfig to show the NEW_GAME guide with these arguments,
            // whichever button caused the hide.
            base.HidePage();
            iu.gameObject.SetActive(false);
            UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.NEW_GAME, 0.ToString(), 2);
        }
        #endregion
    }
}
