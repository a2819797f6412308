/*
 * Runs the zombie attack sequence on a UI page. ShowPage hides the task page and starts a
 * repeating warning, and after _repeatTime beats the warning plays the tag spine. Spine events
 * drive the rest: a named event on the tag starts a random attack spine, and a named event on that
 * attack spine freezes it. It then plays a death or injury spine before the result summary and the
 * delayed close button. SetAttackData must supply _zombiesAttackData before the warnings end, and
 * the close click reports true through the data's callback.
 */
namespace GameUI
{
    using System.Collections.Generic;
    using DG.Tweening;
    using Spine;
    using Spine.Unity;
    using UIContent;
    using UnityEngine;
    using UnityEngine.UI;

    public class ZombiesAttack : UIBehaviour
    {
        private GameObject spineTag;
        /// <summary>
        /// Two attack spine objects, bound as SpineAttack1 and SpineAttack2; PlayAttackAnim picks
        /// one of them at random by index.
        /// </summary>
        private GameObject[] spineAttack = new GameObject[2];
        private Text txtDefenseAmount;
        private Text txtZombiesAmount;
        private Transform transResultRoot;
        private GameObject spineDie1;
        private GameObject spineDie2;
        private GameObject spineHurt1;
        private GameObject spineHurt2;
        private Transform transTopRoot;
        private AttackResultAnim _attackResultAnim;

        private Transform goTransform;
        private Image imgWarning;
        private ZombiesAttackContent _content;
        /// <summary>
        /// Number of warning beats before the attack starts; with 3 and a 1 s interval, the attack
        /// begins about 3.01 s after ShowPage.
        /// </summary>
        private int _repeatTime = 3;
        private ZombiesAttackData _zombiesAttackData;
        /// <summary>
        /// Warning beats played so far; ShowPage resets it to 0.
        /// </summary>
        private int _currentTime;
        /// <summary>
        /// Graphic of the chosen attack spine. PlayAttackAnim sets it, the tanchuang event freezes
        /// it, and HidePage unfreezes it. Locals of the same name in other methods shadow it.
        /// </summary>
        private SkeletonGraphic graphic;
        /// <summary>
        /// Attack spine shown in this run, kept so that HidePage and ResetPage can unfreeze and
        /// hide it.
        /// </summary>
        private GameObject currentAttackSpine;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            imgWarning = Bind<Image>(iu, "ImgWarning");
            Transform bindAttack = this.Bind<Transform>(iu, "Buttom");
            for (var i = 0; i < spineAttack.Length; i++)
            {
                // Slot 0 binds SpineAttack1 and slot 1 binds SpineAttack2.
                spineAttack[i] = this.Bind<Transform>(bindAttack, "SpineAttack" + (i + 1)).gameObject;
            }

            Transform bindMiddle = this.Bind<Transform>(iu, "Middle");
            spineTag = this.Bind<Transform>(bindMiddle, "SpineTag").gameObject;
            Transform bindTop = this.Bind<Transform>(iu, "Top");

            transTopRoot = Bind<Transform>(bindTop, "Root");
            txtDefenseAmount = Bind<Text>(transTopRoot, "Defense/TxtAmount");
            txtZombiesAmount = Bind<Text>(transTopRoot, "Zombies/TxtAmount");
            _attackResultAnim = Bind<AttackResultAnim>(transTopRoot, "Result");
            // The close button is the black backdrop inside the top root; ResetPage hides it and
            // ShowCompleteButton reveals it.
            btnClose = Bind<Button>(transTopRoot, "ImageBlack");


            Transform bindSpecial = Bind<Transform>(transTopRoot, "SpecialSpine");
            spineDie1 = this.Bind<Transform>(bindSpecial, "SpineDie1").gameObject;
            spineDie2 = this.Bind<Transform>(bindSpecial, "SpineDie2").gameObject;
            spineHurt1 = this.Bind<Transform>(bindSpecial, "SpineHurt1").gameObject;
            spineHurt2 = this.Bind<Transform>(bindSpecial, "SpineHurt2").gameObject;
        }

        protected override void EventBind()
        {
            base.EventBind();
        }
        
        protected override void EventRemove()
        {
            base.EventRemove();
        }

        protected override void InitData()
        {
            base.InitData();
        }

        protected override void CreatContent()
        {
            _content = new ZombiesAttackContent(this);
        }

        /// <summary> 展示僵尸袭击界面 </summary>
        /// <param name="data"> 僵尸袭击数据 </param>
        public override void ShowPage(DataBase data = null)
        {
            base.ShowPage(data);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Task, false);
            this.iu.gameObject.SetActive(true);
            // The counter is reset so that a repeated showing plays every warning again; the first
            // beat fires after 0.01 s, then one fires each second.
            _currentTime = 0;
            this.InvokeRepeating("AttackWarning", 0.01f, 1.0f);
        }

        /// <summary> 攻击警告 </summary>
        private void AttackWarning()
        {
            // The check comes before the increment, so with _repeatTime 3 the beats run at counts
            // 1, 2 and 3, and the fourth call starts the attack.
            if (_currentTime >= _repeatTime)
            {
                // 结束重复调用时，停止重复调用
                CancelInvoke("AttackWarning");
                StartAttack();
                return;
            }
            _currentTime++;
            UISingletonBase<GameAudioManager>.Instance.PlayClip("Warning");
            // Fades to 0.3 alpha in 0.4 s and back again in another 0.4 s, which finishes within
            // the 1 s interval.
            imgWarning.DOFade(0.3f, 0.4f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear);
        }

        /// <summary> 开始攻击 </summary>
        private void StartAttack()
        {
            InitTextNum();
            InitZombiesAttack();
        }

        /// <summary> 设置僵尸数据 </summary>
        public void SetAttackData(ZombiesAttackData zombiesAttackData)
        {
            // The data is stored before the page opens, because InitTextNum and ShowResultAnim
            // read it later, when the sequence reaches them.
            _zombiesAttackData = zombiesAttackData;
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.ZombiesAttack, true);
        }

        /// <summary> 初始化数据 </summary>
        private void InitTextNum()
        {
            this.txtDefenseAmount.text = _zombiesAttackData.formData.m_AttriTable[AttriType.Defense].ToString();
            this.txtZombiesAmount.text = _zombiesAttackData.formData.m_AttriTable[AttriType.Zombies].ToString();
        }

        /// <summary> 初始化僵尸攻击页面 </summary>
        private void InitZombiesAttack()
        {
            spineTag.SetActive(true);
            UISingletonBase<GameAudioManager>.Instance.PlayClip("ZombiesAttack");
            // This local shadows the graphic field, so the field keeps pointing at the attack
            // spine.
            SkeletonGraphic graphic = spineTag.GetComponent<SkeletonGraphic>();
            Spine.AnimationState state = graphic.AnimationState;
            string[] names = { "animation" };
            StartCoroutine(Utils.PlaySpine(graphic, names, false, false));
            // Removing the handler before adding it keeps exactly one subscription when the page
            // is shown again, so each event runs the handler once.
            state.Event -= this.StateEvent;
            state.Event += this.StateEvent;
        }

        /// <summary>
        /// One handler serves both the tag spine and the attack spine, and it tells events apart
        /// only by name. Whichever spine raises zhandou starts an attack, and tanchuang opens the
        /// result.
        /// </summary>
        private void StateEvent(TrackEntry entry, Spine.Event e)
        {
            if (e.Data.Name == "zhandou")
            {
                PlayAttackAnim();
            }

            if (e.Data.Name == "tanchuang")
            {
                // Holds the attack spine on its current pose while the result plays; HidePage
                // unfreezes it.
                graphic.freeze = true;
                ShowResultAnim();
            }
        }


        /// <summary> 隐藏spine </summary>
        private void HideSpine(GameObject go)
        {
            go.SetActive(false);
        }

        /// <summary> 播放攻击动画 </summary>
        private void PlayAttackAnim()
        {
            // Random.Range with ints excludes the upper bound, so index is 0 or 1 and the clip is
            // fight1 or fight2.
            int index = Random.Range(0, spineAttack.Length);
            UISingletonBase<GameAudioManager>.Instance.PlayClip("fight" + (index + 1));
            this.currentAttackSpine = spineAttack[index];
            currentAttackSpine.SetActive(true);
            graphic = currentAttackSpine.GetComponent<SkeletonGraphic>();
            // Unfrozen here in case an earlier run left this graphic frozen.
            graphic.freeze = false;
            Spine.AnimationState state = graphic.AnimationState;
            string[] names = { "animation" };
            StartCoroutine(Utils.PlaySpine(graphic, names, false, false));
            state.Event -= this.StateEvent;
            state.Event += this.StateEvent;
        }

        /// <summary> 播放结算动画 </summary>
        private void ShowResultAnim()
        {
            transTopRoot.gameObject.SetActive(true);
            // Splits on '#' and drops the empty parts; for example, "a##b#" gives a and b.
            List<string> showText = new List<string>(_zombiesAttackData.formData.ShowText.Split('#'))
                .FindAll(p => !string.IsNullOrEmpty(p));
            bool isSuccess;
            // A ZombieAttackSuccess of 0 means success; any other value means failure.
            if (_zombiesAttackData.formData.ZombieAttackSuccess == 0)
            {
                isSuccess = true;
            }
            else
            {
                isSuccess = false;
            }

            // One roll is shared, so the death and injury variants always match by number. If both
            // lists are non-empty, graphic ends as the injury spine, and its completion drives the
            // summary and hides the death spine too.
            int random = Random.Range(0, 2);
            SkeletonGraphic graphic = null;
            string[] names = { "animation" };
            if (_zombiesAttackData.formData.m_DeathPlayers.Count > 0)
            {
                if (random == 0)
                {
                    spineDie1.gameObject.SetActive(true);
                    graphic = spineDie1.GetComponent<SkeletonGraphic>();
                    UISingletonBase<GameAudioManager>.Instance.PlayClip("Die1");
                }
                else
                {
                    spineDie2.gameObject.SetActive(true);
                    graphic = spineDie2.GetComponent<SkeletonGraphic>();
                    UISingletonBase<GameAudioManager>.Instance.PlayClip("Die2");
                }
            }
            if (_zombiesAttackData.formData.m_InjuredPlayers.Count > 0)
            {
                if (random == 0)
                {
                    spineHurt1.gameObject.SetActive(true);
                    graphic = spineHurt1.GetComponent<SkeletonGraphic>();
                    UISingletonBase<GameAudioManager>.Instance.PlayClip("Hurt1");
                }
                else
                {
                    spineHurt2.gameObject.SetActive(true);
                    graphic = spineHurt2.GetComponent<SkeletonGraphic>();
                    UISingletonBase<GameAudioManager>.Instance.PlayClip("Hurt2");
                }
            }

            if (graphic != null)
            {
                // The callback runs when the single non-looping animation completes. It hides that
                // spine and the death spines, then shows the summary.
                StartCoroutine(Utils.PlaySpine(graphic, names, false, false, () =>
                {
                    graphic.gameObject.SetActive(false);
                    spineDie1.SetActive(false);
                    spineDie2.SetActive(false);
                    this._attackResultAnim.ShowPage(showText, isSuccess);
                    // The close button appears 2 s after the summary opens.
                    this.Invoke("ShowCompleteButton", 2.0f);
                }));
            }
            else
            {
                // With no deaths and no injuries, no spine plays and the summary opens at once.
                this._attackResultAnim.ShowPage(showText, isSuccess);
                this.Invoke("ShowCompleteButton", 2.0f);
            }
        }

        /// <summary> 显示完成按钮 </summary>
        private void ShowCompleteButton()
        {
            btnClose.gameObject.SetActive(true);
        }
        
        /// <summary> 点击完成按钮 </summary>
        protected override void BtnCloseClick()
        {
            // Closes the page before the tag spine is hidden, and the data callback then receives
            // true.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.ZombiesAttack, false);
            HideSpine(spineTag);
            Utils.DebugMessage("点击完成按钮");
            // 回调返回到数据层
            this._zombiesAttackData.formData.m_YesOrNoBackCall(true);
            this._attackResultAnim.HidePage();
            //显示引导
            UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.ZOMBIES_ATTACK, "0");
        }

        public override void HidePage()
        {
            base.HidePage();
            this.iu.gameObject.SetActive(false);
            if (currentAttackSpine != null)
            {
                // Unfreezes the attack spine so that it animates again the next time it is chosen.
                graphic = currentAttackSpine.GetComponent<SkeletonGraphic>();
                graphic.freeze = false;
            }

            if (goTransform != null)
                Destroy(goTransform.gameObject);
            ResetPage();
        }

        /// <summary> 重置page </summary>
        private void ResetPage()
        {
            // Hiding the attack spine, the close button and the top root returns the page to the
            // state that the next warning sequence starts from.
            if (currentAttackSpine != null)
            {
                currentAttackSpine.SetActive(false);
            }
            
            btnClose.gameObject.SetActive(false);
            transTopRoot.gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
