/*
 * Opening story sequence that plays four Spine scenes in turn, each with a caption typed out by
 * its TypeWriter. ShowPage takes the player from UISendPlayerData, fills the captions from config,
 * starts the music and the blinking tip, and then plays scene 0. PlayPlots shows one scene and
 * schedules SpineCallBack for 10 seconds later. SpineCallBack hides that scene and either plays
 * the next one or, after the last, opens Loading, closes this page and starts the game. A tap
 * first finishes a caption that is still typing, and otherwise skips to the next scene.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// 开场剧情界面
    /// </summary>
    public class ShowPlots : UIBehaviour
    {
        #region 变量命名
        /// <summary>
        /// One Spine object and one caption per scene. The array length of 4 sets how many scenes
        /// play, because SpineCallBack ends the sequence when currentIndex reaches
        /// spinePlots.Length.
        /// </summary>
        GameObject[] spinePlots = new GameObject[4];    //spien剧情
        Text[] txtDescribe = new Text[4];               // ->   txt
        Text txtTip;                                    //提示
        Button btnClickScreen;                          //点击屏幕

        /// <summary>
        /// currentIndex, currentSpine and currentText track the scene on screen so that
        /// SpineCallBack can hide it. currentWriter is the caption's TypeWriter, which a tap may
        /// finish early.
        /// </summary>
        int currentIndex;
        GameObject currentSpine;
        Text currentText;
        Player player;
        TypeWriter currentWriter;
        #endregion


        #region 重写基类方法的运算
        protected override void BindGameObject()
        {
            base.BindGameObject();
            for (int i = 0; i < spinePlots.Length; i++)
            {
                // Children are found by one-based names, so index 0 maps to SpinePlot1 and
                // TxtDescribe1.
                spinePlots[i] = Bind<Transform>(iu, $"Spines/SpinePlot{i + 1}").gameObject;
                txtDescribe[i] = Bind<Text>(iu, $"Texts/TxtDescribe{i+1}");
                // 剧情图与文字初始隐藏，播放到时才显示
                spinePlots[i].SetActive(false);
                txtDescribe[i].enabled = false;
            }
            txtTip = Bind<Text>(iu, "TxtTip");
            btnClickScreen = Bind<Button>(iu, "BtnClickScreen");
        }

        protected override void EventBind()
        {
            base.EventBind();
            btnClickScreen.onClick.AddListener(BtnClickScreenClick);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            btnClickScreen.onClick.RemoveListener(BtnClickScreenClick);
        }
        #endregion

        #region 逻辑方法
        /// <summary>
        /// 按钮逻辑
        /// </summary>
        void BtnClickScreenClick()
        {
            // A tap while the caption is typing only fills in the full text, and the scene keeps
            // its 10-second timer; a second tap then skips the scene.
            if (currentWriter != null && currentWriter.Writing)
            {
                currentWriter.ResetData();
            }
            else
            {
                // The pending 10-second call is cancelled before advancing by hand; otherwise it
                // would fire later and skip the following scene as well.
                if (IsInvoking())
                {
                    CancelInvoke(nameof(SpineCallBack));
                }
                SpineCallBack();
            }
        }

        /// <summary>
        /// 显示页面.
        /// </summary>
        public override void ShowPage(DataBase data= null)
        {
            base.ShowPage(data);
            UISendPlayerData playerData = data as UISendPlayerData;
            // data must be a UISendPlayerData; its player decides which animation the third scene
            // uses.
            player = playerData.Player;
            iu.gameObject.SetActive(true);
            List<string> descs = ConfigManager.Instance.GetGamePlotTexts();
            // Config entries are matched to captions by index, for up to the four captions.
            for (int i = 0; i < descs.Count; i++)
            {
                txtDescribe[i].text = descs[i];
            }
            UISingletonBase<GameAudioManager>.Instance.PlayBGM(UIPage.ShowPlots.ToString());
            // The scene state is reset so that a replay starts at the first scene with nothing
            // left to hide.
            currentIndex = 0;
            currentSpine = null;
            currentText = null;
            // The tip fades to half alpha over one second and back again, looping forever (-1)
            // until HidePage kills the tween.
            txtTip.DOFade(0.5f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo); //提示语闪动.
            iu.gameObject.SetActive(true);
            PlayPlots(currentIndex);
        }

        /// <summary>
        /// 播放剧情
        /// </summary>
        /// <param name="index"></param>
        void PlayPlots(int index)
        {
            //暂定10s
            currentSpine = spinePlots[index];
            currentText = txtDescribe[index];
            currentSpine.SetActive(true);
            currentText.enabled = true;
            // The caption text was already set in ShowPage; the writer's ShowPage reads it and
            // types it out from empty.
            currentWriter = currentText.GetComponent<TypeWriter>();
            currentWriter.ShowPage();
            SkeletonGraphic spine = currentSpine.GetComponent<SkeletonGraphic>();
            //第三段剧情按性别播放不同动画，其余都是播放animation
            if (index == 2)
            {
                // Third scene (index 2): male players get animation2, and everyone else gets
                // animation.
                if (player.m_Sex == Player.PlayerSex.PlayerSex_Male)
                {
                    StartCoroutine(Utils.PlaySpine(spine, new string[] { "animation2" }, false, false));
                }
                else
                {
                    StartCoroutine(Utils.PlaySpine(spine, new string[] { "animation" }, false, false));
                }
            }
            else
            {
                StartCoroutine(Utils.PlaySpine(spine, new string[] { "animation" }, false, false));
            }
            // Each scene advances by itself after 10 seconds unless a tap cancels this call first.
            Invoke(nameof(SpineCallBack), 10f);
        }

        /// <summary>
        /// 两个剧情间隔的回调
        /// </summary>
        void SpineCallBack()
        {
            // The index moves on before the check below, so after the scene at index 3 it becomes
            // 4 and the sequence ends.
            currentIndex++;
            if (currentSpine != null)
            {
                currentSpine.SetActive(false);
            }
            if (currentText != null)
            {
                currentText.enabled = false;
                // The writer's HidePage stops the typing sound and any pending Typing calls.
                currentText.GetComponent<TypeWriter>().HidePage();
            }
            if (currentIndex >= spinePlots.Length)
            {
                // Loading is opened before this page closes, and the game is started after both.
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Loading, true);
                UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.ShowPlots, false);
                CreateGameManager.StartGame();
            }
            else
            {
                PlayPlots(currentIndex);
                Utils.DebugMessage("SpineCallBack");
            }
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
            // Stops the looping tip fade that ShowPage started.
            txtTip.DOKill();
        }
        #endregion
    }
}
