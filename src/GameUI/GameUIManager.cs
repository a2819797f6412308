/*
 * Root of the UI: keeps one view per UIPage and creates it on first open. It finds a child named
 * after the page or instantiates the prefab of that name, then adds the component whose class has
 * the same name in the GameUI namespace. The scene name picks the start page, both in Start and on
 * every later scene load, and in GameScene the event pages are created up front and hidden. Pages
 * open and close through PageOperation, which calls ShowPage on every open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameUI
{
    /// <summary>
    /// UI根节点：按UIPage打开或关闭界面；登录场景显示登录界面，游戏场景显示游戏主界面
    /// </summary>
    public class GameUIManager : UISingletonBase<GameUIManager>
    {
        public GameState gameState;
        public bool IsGameUpdate;

        private Dictionary<UIPage, UIBehaviour> m_Pages = new Dictionary<UIPage, UIBehaviour>();
        /// <summary>
        /// Entering GameScene creates each of these six pages if it is missing.
        /// </summary>
        private readonly UIPage[] m_EventPages = { UIPage.GameGuide, UIPage.TaskSettleView, UIPage.RandomEventView, UIPage.GameOverTips, UIPage.ZombiesAttack, UIPage.GameOverView };

        protected override void Awake()
        {
            base.Awake();
            //下飘消息层
            Bind<PopMessageView>(transform, "PopMessageView");
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void Start()
        {
            ShowScenePage(SceneManager.GetActiveScene().name);
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            ShowScenePage(scene.name);
        }

        void ShowScenePage(string sceneName)
        {
            if (sceneName == "Login")
            {
                gameState = GameState.Login;
                PageOperation(UIPage.GameMainUI, false);
                PageOperation(UIPage.LoginUI, true);
            }
            else if (sceneName == "GameScene")
            {
                gameState = GameState.Game;
                PageOperation(UIPage.GameMainUI, true);
                // 接收事件的界面先建好（隐藏），事件到来时由其Content打开
                foreach (UIPage page in m_EventPages)
                {
                    UIBehaviour view;
                    // A stored view that Unity has destroyed compares equal to null, so it is
                    // created again.
                    if (m_Pages.TryGetValue(page, out view) && view != null)
                        continue;
                    view = CreatePage(page);
                    m_Pages[page] = view;
                    view.HidePage();
                }
            }
        }

        /// <summary>
        /// 打开（每次都调用ShowPage，已打开的界面即刷新）或关闭界面；界面不存在时先在根节点下查找或用同名预制体创建
        /// </summary>
        public void PageOperation(UIPage page, bool show, DataBase data = null)
        {
            UIBehaviour view;
            if (!m_Pages.TryGetValue(page, out view) || view == null)
            {
                // Closing a page that was never created, or has been destroyed, does nothing and
                // creates nothing.
                if (!show)
                    return;
                view = CreatePage(page);
                m_Pages[page] = view;
            }
            if (show)
                view.ShowPage(data);
            else
                view.HidePage();
        }

        UIBehaviour CreatePage(UIPage page)
        {
            string name = page.ToString();
            // The page name must equal a class name, e.g. UIPage.Information resolves to the class
            // GameUI.Information.
            System.Type type = typeof(GameUIManager).Assembly.GetType("GameUI." + name);
            Transform trans = transform.Find(name);
            if (trans == null)
            {
                trans = Utils.CreatNewGameObject(LoadPrefab(name), transform);
                trans.name = name;
            }
            UIBehaviour view = trans.GetComponent(type) as UIBehaviour;
            if (view == null)
                view = trans.gameObject.AddComponent(type) as UIBehaviour;
            return view;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // sceneLoaded is a static event, so the handler is removed here to stop it firing on a
            // destroyed manager.
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }
}
