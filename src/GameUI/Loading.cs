/*
 * Shows a loading page that asynchronously loads whichever scene is not active (GameScene from
 * Login, otherwise Login) and holds back its activation. Update eases the slider toward the load
 * progress each frame, treats progress of 0.9 or more as complete, and shows the percentage. When
 * the slider reads 100, SwitchScene runs one second later, lets the new scene activate and asks
 * GameUIManager to close this page. HidePage resets the slider, the label and the operation so the
 * page can be shown again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace GameUI
{
    public class Loading : UIBehaviour
    {
        private GameObject goPercent;
        private Slider sliderLoading;//进度条
        private Text txtPercent;
        private Text txtTip;

        private float progressValue = 0;
        /// <summary>
        /// While this is null no load is running, and Update returns at once.
        /// </summary>
        private AsyncOperation async;
        protected override void BindGameObject()
        {
            base.BindGameObject();
            sliderLoading = Bind<Slider>(iu, "Slider");
            goPercent = Bind<Transform>(iu, "Percent").gameObject;
            txtPercent = Bind<Text>(goPercent.transform, "TxtPercent");
            txtTip = Bind<Text>(iu, "TxtTips");
        }
        protected override void InitData()
        {
            base.InitData();
        }

        /// <summary>
        /// Does not call base.ShowPage, and data is ignored.
        /// </summary>
        public override void ShowPage(DataBase data)
        {
            iu.gameObject.SetActive(true);
            LoadScene();
        }
        public override void HidePage()
        {
            base.HidePage();  
            iu.gameObject.SetActive(false);
            LoadingReset();
        }

        /// <summary>
        /// Scales Time.deltaTime in the Lerp; at 1 and 60 fps each frame closes about 1/60 of the
        /// remaining gap, so the 0.01 snap is what ends the easing.
        /// </summary>
        private float LoadingSpeed = 1f;        //设置进度条速度
        public void LoadScene()
        {
            // If gameState is neither Game nor Login, the tip keeps its earlier text.
            if (GameUIManager.Instance.gameState == GameState.Game)
            {
                txtTip.text = "正在返回登陆界面，请不要关闭游戏";
            }
            else if (GameUIManager.Instance.gameState == GameState.Login)
            {
                txtTip.text = "正在加载游戏，请不要关闭游戏";
            }
            StartCoroutine(LoadSceneAsync());
        }
        IEnumerator LoadSceneAsync()
        {
            //异步加载目标场景
            if (SceneManager.GetActiveScene().name == "Login")
            {
                async = SceneManager.LoadSceneAsync("GameScene");
            }
            else
            {
                async = SceneManager.LoadSceneAsync("Login");
            }
            // With activation disabled, Unity holds progress at 0.9 and does not switch scenes
            // until SwitchScene sets this to true.
            async.allowSceneActivation = false;
            yield return async;
        }

        private void LoadingReset()
        {
            // The percent label stays hidden until Update sees progress above zero.
            goPercent.SetActive(false);
            sliderLoading.value = 0;
            progressValue = 0;
            async = null;
        }
        private void Update()
        {
            if (async == null)
            {
                return;
            }
            //进度加载赋值给了进度条
            progressValue = async.progress;

            //设置进度条加载效果
            if (progressValue > 0 && goPercent.activeSelf == false)
            {
                goPercent.SetActive(true);
            }
            // Progress 0.9 becomes a target of 1, so the bar can reach 100%.
            if (async.progress >= 0.9f)
            {
                //如果资源加载完成，进度会提前停止 这里强制赋值  
                progressValue = 1f;
            }
            if (progressValue != sliderLoading.value)
            {
                //根据Time.deltaTime 从当前值向 progressValue 渐变  
                sliderLoading.value = Mathf.Lerp(sliderLoading.value, progressValue, Time.deltaTime * LoadingSpeed);
                //如果两个的差值小于0.01 ，则将滑动条当前值赋值为progressValue 值  
                if (Mathf.Abs(sliderLoading.value - progressValue) < 0.01f)
                {
                    //滑动条数值赋值 
                    sliderLoading.value = progressValue;
                }
            }
            //显示当前加载进度  
            txtPercent.text = (int)(sliderLoading.value * 100f) + "%";

            //如果进度条滑动到 100 则跳转场景  
            if ((int)(sliderLoading.value * 100f) == 100)
            {
                txtPercent.text = "100%";
                // IsInvoking() with no arguments checks for any pending Invoke on this behaviour,
                // so SwitchScene is scheduled once even though Update reaches 100 every frame
                // until async is cleared.
                if (!IsInvoking())
                {
                    Invoke("SwitchScene", 1f);
                }
            }
        }

        private void SwitchScene()
        {
            // Lets the held load finish so the new scene becomes active.
            async.allowSceneActivation = true;
            Utils.DebugMessage("跳转场景");
            GameUIManager.Instance.PageOperation(UIPage.Loading, false);
            // Clearing async stops Update from scheduling the switch again.
            async = null;
        }
        protected override void EventBind()
        {
            base.EventBind();
        }
        protected override void EventRemove()
        {
            base.EventRemove();
        }
        protected override void AddEventListeners()
        {
            base.AddEventListeners();
        }
        protected override void RemoveEventListeners()
        {
            base.RemoveEventListeners();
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
