/*
 * Runs the title screen. Four buttons each ask GameUIManager to open another page: settings, load,
 * quick game and achievements. Two Spine skeletons play a pair of animations, and two named events
 * on the background skeleton are turned into sound effects. Each time the page is shown it starts
 * the title music and applies the music and sound toggles from UIGameConfig.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine;
using Spine.Unity;

namespace GameUI
{
    /// <summary>
    /// 登录界面
    /// </summary>
    public class LoginUI : UIBehaviour
    {

        private Button BtnGameSet;
        private Button BtnLoadGame;
        private Button BtnQuickGame;
        private Button BtnAchievement;

        private GameObject SpineZomby;
        private GameObject SpineBG;


        protected override void BindGameObject()
        {
            base.BindGameObject();
            SpineZomby = Bind<Transform>(transform, "SpineZomby").gameObject;
            SpineBG = Bind<Transform>(transform, "SpineBG").gameObject;

            BtnGameSet = Bind<Button>(transform, "BtnGameSet");
            BtnLoadGame = Bind<Button>(transform, "BtnLoadGame");
            BtnQuickGame = Bind<Button>(transform, "BtnQuickGame");
            BtnAchievement = Bind<Button>(transform, "Achievement/Select");
        }
        protected override void InitData()
        {
            base.InitData();
            InitSpine();

        }
        /// <summary>
        /// 播放动画
        /// </summary>
        void InitSpine()
        {
            // Both objects must carry a SkeletonGraphic. The two skeletons are driven with the
            // same pair of animation names.
            SkeletonGraphic spineCha = SpineZomby.GetComponent<SkeletonGraphic>();
            SkeletonGraphic spineBG = SpineBG.GetComponent<SkeletonGraphic>();

            string[] animationNames = new string[] { "animation", "animation2" };

            // Each skeleton runs in its own coroutine, so the two sequences advance independently.
            StartCoroutine(Utils.PlaySpine(spineCha, animationNames, false, true));           
            StartCoroutine(Utils.PlaySpine(spineBG, animationNames, false, true));

            // Removing the handler before adding it keeps a single subscription even if InitSpine
            // runs again, so each event plays its sound once.
            spineBG.AnimationState.Event -= StateEvent;
            spineBG.AnimationState.Event += StateEvent;
        }


        /// <summary>
        /// Only events from the background skeleton arrive here. Names other than the two checked
        /// are ignored.
        /// </summary>
        private void StateEvent(TrackEntry entry, Spine.Event e)
        {
            if (e.Data.Name == "dianliu")
            {
                UISingletonBase<GameAudioManager>.Instance.PlayClip("Electricity");
            }
            if (e.Data.Name == "zache")
            {
                UISingletonBase<GameAudioManager>.Instance.PlayClip("Smash");
            }
        }

        protected override void EventBind()
        {
            base.EventBind();
            BtnGameSet.onClick.AddListener(BtnGameSetClick);
            BtnQuickGame.onClick.AddListener(BtnQuickGameClick);
            BtnLoadGame.onClick.AddListener(BtnLoadGameClick);

            // Sound listeners are added after the action listeners, so UnityEvent runs each
            // button's page action first and its click sound second.
            BtnGameSet.onClick.AddListener(ButtonClickAudio);
            BtnQuickGame.onClick.AddListener(ButtonClickAudio);
            BtnLoadGame.onClick.AddListener(ButtonClickAudio);
            BtnAchievement.onClick.AddListener(BtnAchievementClick);
            BtnAchievement.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            // RemoveAllListeners drops both the action and the sound listener of each button, so
            // the buttons do nothing until EventBind runs again.
            BtnGameSet.onClick.RemoveAllListeners();
            BtnQuickGame.onClick.RemoveAllListeners();
            BtnLoadGame.onClick.RemoveAllListeners();
            BtnAchievement.onClick.RemoveAllListeners();
        }
        void BtnGameSetClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.SetUI, true);
        }
        void BtnLoadGameClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.LoadGameData, true);
        }

        void BtnQuickGameClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.QuickGame, true);
        }

        void BtnAchievementClick()
        {
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.GameAchievementView, true);
        }

        protected override void AddEventListeners()
        {
            base.AddEventListeners();
        }

        protected override void RemoveEventListeners()
        {
            base.RemoveEventListeners();
        }

        public override void ShowPage(DataBase data)
        {
            // HidePage only deactivates the object; it does not stop the music started here.
            transform.gameObject.SetActive(true);
            //播放登录界面的音乐
            UISingletonBase<GameAudioManager>.Instance.PlayBGM(UIPage.LoginUI.ToString());
            //设置背景音乐否开启
            UISingletonBase<GameAudioManager>.Instance.SetBGM(UISingletonBase<UIGameConfig>.Instance.IsPlayBGM);
            //设置音效是否开启
            UISingletonBase<GameAudioManager>.Instance.SetAudioClip(UISingletonBase<UIGameConfig>.Instance.IsPlayAudios);
        }
        public override void HidePage()
        {
            transform.gameObject.SetActive(false);
        }
        protected override void OnEnable()
        {
            base.OnEnable();
        }
        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
