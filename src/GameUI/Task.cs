/*
 * Drives a map-square task panel: ShowPage takes a click's grid position, asks TaskContent for
 * that square's TaskData, and InitTaskPage fills a top region and a bottom region from it. The top
 * region shows one of three exclusive panels chosen by the square's spy state: unexplored,
 * explored with survivor, food and zombie level icons, or a template description for any other
 * state. The bottom region shows either the current mission's summary or a pooled list of mission
 * buttons. ResetTopContent and ResetButtomContent remember the visible panel per region, so a
 * switch hides only the previous one. After filling, a tutorial guide matching the state is
 * requested.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUI;
using UIContent;

namespace GameUI
{
    public class Task : UIBehaviour
    {
        #region 成员/注册
        private Text               txtTag;

        private Transform          transNotExplore;

        private Transform          transExplore;
        private Transform          transLeftContent;
        private Text               txtLeft;
        private Transform          transMiddleContent;
        private Text               txtMiddle;
        private Transform          transRightCotnent;
        private Text               txtRight;

        private Transform          transRecover;
        private Text               txtRecoverDescribe;


        private Transform          transInexistenceTask;
        private GameObject         goSelectTemp;

        private Transform          transExitenceTask;
        private Text               txtTaskName;
        private Text               txtTaskDescribe;
        private Text               txtDay;
        private Text               txtPeople;
        private Button             btnDetail;

        /// <summary>
        /// Created in CreatContent; ShowPage uses it to look up TaskData by grid position, so
        /// CreatContent must have run before the first ShowPage.
        /// </summary>
        private TaskContent        _content;
        /// <summary>
        /// Kept between calls, so a ShowPage whose data is not a BuildClickData redraws the square
        /// shown last.
        /// </summary>
        private TaskData           _taskData;
        /// <summary>
        /// Top panel currently active; null until the first ResetTopContent call.
        /// </summary>
        private Transform          transCurrentTop;
        /// <summary>
        /// Level used to build each slot's icon on the last InitExplore; these start at 0 and are
        /// compared with the new level to decide whether the icon must be replaced.
        /// </summary>
        private int                LeftContentType;
        private int                MiddleContentType;
        private int                RightContentType;

        /// <summary>
        /// Bottom-region counterpart of transCurrentTop.
        /// </summary>
        private Transform          tramsCurrentButtom;
        /// <summary>
        /// Pool of cloned mission buttons; it only grows, and buttons beyond the current mission
        /// count are hidden, not destroyed.
        /// </summary>
        private List<TaskButtonClick> listTaskButton = new List<TaskButtonClick>();
        #endregion


        #region 重写
        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtTag          = Bind<Text>(iu, "TxtName");
            btnClose        = Bind<Button>(iu, "BtnClose");
            transNotExplore = Bind<Transform>(iu, "NotExplore");

            transExplore       = Bind<Transform>(iu, "Explore");
            transLeftContent   = Bind<Transform>(transExplore, "LeftContent");
            txtLeft            = Bind<Text>(transLeftContent, "TxtContent");
            transMiddleContent = Bind<Transform>(transExplore, "MiddleContent");
            txtMiddle          = Bind<Text>(transMiddleContent, "TxtContent");
            transRightCotnent  = Bind<Transform>(transExplore, "RightContent");
            txtRight           = Bind<Text>(transRightCotnent, "TxtContent");

            transRecover       = Bind<Transform>(iu, "Recover");
            txtRecoverDescribe = Bind<Text>(transRecover, "TxtDescribe");

            transInexistenceTask = Bind<Transform>(iu, "InexistenceTask");
            // Template for the mission buttons; InitButtons clones it into the same parent.
            goSelectTemp         = Bind<Transform>(transInexistenceTask, "Temp").gameObject;

            transExitenceTask = Bind<Transform>(iu, "ExistenceTask");
            txtTaskName       = Bind<Text>(transExitenceTask, "TxtTaskName");
            txtTaskDescribe   = Bind<Text>(transExitenceTask, "TxtTaskDescribe");
            txtDay            = Bind<Text>(transExitenceTask, "Day/TxtAmount");
            txtPeople         = Bind<Text>(transExitenceTask, "People/TxtAmount");
            btnDetail         = Bind<Button>(transExitenceTask, "BtnDetail");
            // 预制体中各区域初始隐藏，由ResetTopContent、ResetButtomContent显示其一
            foreach (Transform panel in new Transform[] { transNotExplore, transExplore, transRecover, transInexistenceTask, transExitenceTask })
                panel.gameObject.SetActive(false);
        }

        protected override void InitData()
        {
            base.InitData();
        }

        protected override void CreatContent()
        {
            _content = new TaskContent(this);
        }

        protected override void EventBind()
        {
            base.EventBind();
            // EventRemove calls RemoveAllListeners, which also drops any listener added to
            // btnDetail elsewhere.
            btnDetail.onClick.AddListener(BtnDetailClick);
            btnDetail.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            btnDetail.onClick.RemoveAllListeners();
        }

        public override void ShowPage(DataBase data)
        {
            BuildClickData buildClickData = data as BuildClickData;
            if (buildClickData != null)
            {
                // Only x changes sign; y is kept and z is reset to 0. Example: x = -300 becomes
                // 300 when isLeft is true, and 300 becomes -300 when it is false.
                if (buildClickData.isLeft)
                {
                    iu.localPosition = new Vector3(Mathf.Abs(iu.localPosition.x),iu.localPosition.y,0);
                }
                else
                {
                    iu.localPosition = new Vector3(-Mathf.Abs(iu.localPosition.x), iu.localPosition.y, 0);
                }
                _taskData = _content.RequirTaskData(buildClickData.posX, buildClickData.posY);
            }
            InitTaskPage();
            iu.gameObject.SetActive(true);
        }

        private void InitTaskPage()
        {
            //标签初始化
            InitTag(_taskData.MapSquare.m_TemplateData.name);

            //战斗界面初始化
            if (_taskData.MapSquare.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy)
            {
                InitNotExplore();
            } else if (_taskData.MapSquare.m_state == MapSquare.MapSquareState.MapSquareState_Spy)
            {
                InitExplore();
            } else
            {
                InitRecover();
            }

            //任务建造界面
            if (_taskData.MapSquare.m_currentMission != null)
            {
                InitExistenceTask();
            }
            else
            {
                IntiInexistenceTask();
            }
            GuideMessage();
        }

        /// <summary>
        /// Chooses a guide id from the same state split as InitTaskPage. In the Spy state the first
        /// nonzero count wins, in the order survivors, foods, zombies. Example: survivors 0, foods
        /// 3, zombies 5 gives "10005", and all three zero gives "10006". In the remaining state
        /// only the Farm, Apartment and Police square types request a BUILD guide; other types
        /// request none.
        /// </summary>
        private void GuideMessage()
        {
            if (_taskData.MapSquare.m_state == MapSquare.MapSquareState.MapSquareState_NoSpy)
            {
                UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.TASK, "10002", 1);
            }
            else if (_taskData.MapSquare.m_state == MapSquare.MapSquareState.MapSquareState_Spy)
            {
                if(_taskData.MapSquare.m_iNumSurvivor > 0) {
                    UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.TASK, "10003", 1);
                } else if (_taskData.MapSquare.m_iNumFoods > 0)
                {
                    UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.TASK, "10005", 1);
                } else if (_taskData.MapSquare.m_iNumZombies > 0)
                {
                    UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.TASK, "10004", 1);
                } else
                {
                    UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.TASK, "10006", 1);
                }
            } else
            {
                if(_taskData.MapSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_Farm)
                {
                    UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.BUILD, "1", 1);
                } else if(_taskData.MapSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_Apartment)
                {
                    UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.BUILD, "8", 1);
                } else if (_taskData.MapSquare.m_SquareType == MapSquare.MapSquareType.MapSquareType_Police)
                {
                    UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.BUILD, "3", 1);
                }
            }
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }
        #endregion

        #region 界面执行逻辑
        /// <summary>
        /// Reuses pooled buttons by index and clones the template only for the missing ones.
        /// Example: with 3 pooled buttons and 5 missions, buttons 0-2 are reused and 3 and 4 are
        /// cloned; with 3 pooled buttons and 1 mission, buttons 1 and 2 are hidden.
        /// </summary>
        private void InitButtons()
        {
            int currentButtonCount = listTaskButton.Count;

            List<BaseMission> listData = _taskData.MapSquare.GetBuildMenuItems();
            int dataCount = listData.Count;
            for (int i = 0; i < dataCount; i++)
            {
                TaskButtonClick taskButtonClick;
                if (currentButtonCount >= i + 1)
                {
                    taskButtonClick = listTaskButton[i];
                }
                else
                {
                    GameObject cloneGO = Instantiate(goSelectTemp);
                    Transform cloneTrans = cloneGO.transform;
                    // Parented beside the template, with local position and scale reset so the
                    // clone is not offset or rescaled by the reparenting.
                    cloneTrans.SetParent(transInexistenceTask);
                    cloneTrans.localPosition = Vector3.zero;
                    cloneTrans.localScale = Vector3.one;

                    taskButtonClick = cloneTrans.GetComponent<TaskButtonClick>();
                    listTaskButton.Add(taskButtonClick);
                }

                // The off-then-on cycle makes TaskButtonClick.OnEnable run ButtonInit with the
                // mission just passed to ButtonSet. A button left active would keep its old name
                // and state, and ButtonSet must come before SetActive(true).
                if(taskButtonClick.gameObject.activeSelf)
                    taskButtonClick.gameObject.SetActive(false);
                taskButtonClick.ButtonSet(listData[i]);
                taskButtonClick.gameObject.SetActive(true);
            }

            if (currentButtonCount > dataCount)
            {
                for (int i = dataCount; i < currentButtonCount; i++)
                {
                    if(listTaskButton[i].gameObject.activeSelf)
                        listTaskButton[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Names longer than five characters get no extra letter spacing. Example: a 4-character
        /// name gets spacing 20, and a 6-character name gets 0.
        /// </summary>
        private void InitTag(string tag)
        {
            txtTag.text = tag;
            if (tag.Length>5)
            {
                txtTag.GetComponent<LetterSpacing>().spacing = 0;
            }
            else
            {
                txtTag.GetComponent<LetterSpacing>().spacing = 20;
            }
        }

        private void InitNotExplore()
        {
            ResetTopContent(transNotExplore);
        }

        /// <summary>
        /// Each of the three slots is expected to hold one fixed child plus at most one level icon
        /// at child index 1, loaded from "Tag/" + side + level, for example "Tag/Left2". A changed
        /// level replaces the icon. An unchanged level with no icon yet, such as a first show at
        /// level 0, which equals the initial field value, still loads one. Otherwise the existing
        /// icon is kept.
        /// </summary>
        private void InitExplore()
        {
            ResetTopContent(transExplore);

            string pathhead = "Tag/";
            string leftText = string.Empty;
            string middleText;
            string rightText;

            #region 幸存者图片
            // Returns the level used to pick the icon and outputs the label text for the slot.
            int currentLevel = _taskData.MapSquare.SurvivorNumLevel(out leftText);
            if (LeftContentType != currentLevel)
            {
                if(transLeftContent.childCount > 1)
                    Destroy(transLeftContent.GetChild(1).gameObject);
                GameObject goClone = LoadPrefab(pathhead + "Left" + currentLevel);
                Utils.CreatNewGameObject(goClone, transLeftContent);
            } else if(transLeftContent.childCount == 1)
            {
                GameObject goClone = LoadPrefab(pathhead + "Left" + currentLevel);
                Utils.CreatNewGameObject(goClone, transLeftContent);
            }
            LeftContentType = currentLevel;
            #endregion

            #region 食物与装备
            currentLevel = _taskData.MapSquare.FoodOrEquipNumLevel(out middleText);
            if (MiddleContentType != currentLevel)
            {
                if (transMiddleContent.childCount > 1)
                    Destroy(transMiddleContent.GetChild(1).gameObject);
                GameObject goClone = LoadPrefab(pathhead + "Middle" + currentLevel);
                Utils.CreatNewGameObject(goClone, transMiddleContent);
            }
            else if (transMiddleContent.childCount == 1)
            {
                GameObject goClone = LoadPrefab(pathhead + "Middle" + currentLevel);
                Utils.CreatNewGameObject(goClone, transMiddleContent);
            }
            MiddleContentType = currentLevel;
            #endregion

            #region 丧尸
            currentLevel = _taskData.MapSquare.ZombersNumLevel(out rightText);
            if (RightContentType != currentLevel)
            {
                if (transRightCotnent.childCount > 1)
                    Destroy(transRightCotnent.GetChild(1).gameObject);
                GameObject goClone = LoadPrefab(pathhead + "Right" + currentLevel);
                Utils.CreatNewGameObject(goClone, transRightCotnent);
            } else if (transRightCotnent.childCount == 1)
            {
                GameObject goClone = LoadPrefab(pathhead + "Right" + currentLevel);
                Utils.CreatNewGameObject(goClone, transRightCotnent);
            }

            RightContentType = currentLevel;
            #endregion
            
            // Labels are set after all three levels are computed, because each level call also
            // produces its slot's text.
            txtLeft.text = leftText;
            txtMiddle.text = middleText;
            txtRight.text = rightText;
            Utils.DebugMessage("Left:" + LeftContentType + " Middle:" + MiddleContentType + " Right:" + RightContentType);
        }

        private void InitRecover()
        {
            ResetTopContent(transRecover);
            txtRecoverDescribe.text = _taskData.MapSquare.m_TemplateData.doc;
        }

        private void IntiInexistenceTask()
        {
            ResetButtomContent(transInexistenceTask);
            InitButtons();
        }

        private void InitExistenceTask()
        {
            ResetButtomContent(transExitenceTask);
            txtTaskName.text = _taskData.MapSquare.m_currentMission.m_MissionTemplate.name;
            txtTaskDescribe.text = _taskData.MapSquare.m_currentMission.m_MissionTemplate.doc;
            int needDays = _taskData.MapSquare.m_currentMission.m_iNeedDays;
            // The -1 sentinel is shown as a fixed character rather than as a number.
            if(needDays == -1)
            {
                txtDay.text = "‘";
            } else
            {
                txtDay.text = needDays.ToString();
            }
            // Shows how many executors are assigned, not how many the mission needs.
            txtPeople.text = _taskData.MapSquare.m_currentMission.m_Executors.Count.ToString();
        }
        #endregion

        #region 按钮方法
        protected override void BtnCloseClick()
        {
            // Closing goes through GameUIManager, which presumably ends in HidePage.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Task, false, null);
        }

        private void BtnDetailClick()
        {
            // btnDetail lives on the ExistenceTask panel, which is shown only when
            // m_currentMission is non-null, so the mission passed here is set.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.AssignPerson, true, new UISendMissionData(_taskData.MapSquare.m_currentMission));
        }
        #endregion

        #region 操作UI
        
        /// <summary>
        /// An early return when the panel is already current skips a needless hide and show. On the
        /// first call nothing is hidden, because transCurrentTop is still null.
        /// </summary>
        public void ResetTopContent(Transform transcurrent)
        {
            if (transcurrent == transCurrentTop)
                return;

            if (transCurrentTop != null)
            {
                transCurrentTop.gameObject.SetActive(false);
            }

            transCurrentTop = transcurrent;
            transCurrentTop.gameObject.SetActive(true);
        }

        public void ResetButtomContent(Transform transcurrent)
        {
            if (transcurrent == tramsCurrentButtom)
                return;

            if (tramsCurrentButtom != null)
            {
                tramsCurrentButtom.gameObject.SetActive(false);
            }

            tramsCurrentButtom = transcurrent;
            tramsCurrentButtom.gameObject.SetActive(true);
        }
        #endregion
    }
    
}
