/*
 * Shows the outcome of a finished task on one page: a title and story text, a row for each changed
 * attribute along the bottom, one of six tag images in the middle, and a list of cards on the
 * right for dead, injured and recruited survivors, map squares and gained equipment. Callers pass
 * the data to SetTaskSettleData, which stores it and asks GameUIManager to open the page. ShowPage
 * resets the text scroll and fills every section from the stored data before it activates the
 * root. The right-hand cards come from a pool of TaskSettleViewItem clones that only grows; each
 * showing deactivates them all and reactivates as many as it needs. Pressing the complete or close
 * button passes true to the data's yes/no callback and then asks GameUIManager to close the page,
 * and HidePage deactivates the root again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UIContent;
namespace GameUI
{
    /// <summary>
    /// Every override below that calls its base does so before its own work, so whatever the base
    /// prepares is in place when the fields are bound or the page is filled.
    /// </summary>
    public class TaskSettleView : UIBehaviour
    {
        /// <summary>
        /// 按钮
        /// </summary>
        private Button btnComplete;

        /// <summary>
        /// 任务名称
        /// </summary>
        private Text txtTaskName;

        /// <summary>
        /// 任务内容
        /// </summary>
        private Text txtTaskContent;

        /// <summary>
        /// 任务角色名称
        /// </summary>
        private Text txtTaskRoleName;

        /// <summary>
        /// 图片
        /// </summary>
        private Image imgButtomBGSmall;

        /// <summary>
        /// 图片
        /// </summary>
        private Image imgButtomBGBig;

        /// <summary>
        /// 图片
        /// </summary>
        private Image imgTodayInfo;

        /// <summary>
        /// 图片
        /// </summary>
        private Image imgAttack;

        /// <summary>
        /// 右侧节点
        /// </summary>
        private Transform transRightContent;

        /// <summary>
        /// 右侧预制体
        /// </summary>
        private GameObject goTemp;

        /// <summary>
        /// Each bottom attribute has a row Transform and a TxtAmount text. The row is switched on
        /// only when its attribute is in the data, and the text holds the signed amount. Some row
        /// names differ from their attribute names; InitButtomContent shows which attribute feeds
        /// which row.
        /// </summary>
        private Transform transFood;
        /// <summary>
        /// 增加食物
        /// </summary>
        private Text txtFoodAmount;

        private Transform transSurvive;
        /// <summary>
        /// 增加幸存者
        /// </summary>
        private Text txtSurvive;

        private Transform transLive;
        private Text txtLive;

        private Transform transBuilding;
        /// <summary>
        /// 增加建筑
        /// </summary>
        private Text txtBuilding;

        private Transform transHappiness;
        /// <summary>
        /// 增加快乐
        /// </summary>
        private Text txtHappiness;

        private Transform transSoldier;
        /// <summary>
        /// 增加士兵
        /// </summary>
        private Text txtSoldier;

        private Transform transDie;
        /// <summary>
        /// 增加死亡
        /// </summary>
        private Text txtDie;

        private Transform transHurt;
        /// <summary>
        /// 增加受伤
        /// </summary>
        private Text txtHurt;

        private Transform transEquip;
        /// <summary>
        /// 增加装备
        /// </summary>
        private Text txtEquip;

        private Transform transDefense;
        /// <summary>
        /// 增加防御值
        /// </summary>
        private Text txtDefense;

        private Transform transZombies;
        private Text txtZombies;

        private Transform transZombiesKilled;
        private Text txtZombiesKilled;

        private Transform transScientist;
        private Text txtScientist;
        /// <summary>
        /// This scroll view wraps the task content text. ShowPage moves its content back to the
        /// start position on every showing.
        /// </summary>
        private ScrollRect scrollRect;

        /// <summary>
        /// 任务结算的内容
        /// </summary>
        private TaskSettleContent _content = null;

        /// <summary>
        /// 右侧底部的按钮标识图片
        /// </summary>
        private Image imgCurrentButtomTag;

        /// <summary>
        /// 中间的图片
        /// </summary>
        private Image currentImgTaskTag;

        /// <summary>
        /// Holds one Image per child of TaskTag, in child order. InitMiddleContent shows the one at
        /// m_ShowImgID, so that ID must be 0 to 5 and the prefab needs at least six children.
        /// </summary>
        private Image[] imgTaskTag = new Image[6];

        /// <summary>
        /// Holds the four bottom tag images ImgTag0 to ImgTag3. One of them is picked at random on
        /// each showing.
        /// </summary>
        private Image[] imgButtomTag = new Image[4];

        /// <summary>
        /// Starts as an empty instance and is replaced by SetTaskSettleData. The page reads it only
        /// through FormData, both while filling and on button clicks.
        /// </summary>
        private TaskSettleData _taskSettleData = new TaskSettleData();

        /// <summary>
        /// Pool of right-hand cards cloned from goTemp. It never shrinks, and a card's list
        /// position equals the position GetTaskSettleItem hands it out for.
        /// </summary>
        private List<TaskSettleViewItem> listItems = new List<TaskSettleViewItem>();
        /// <summary>
        /// Looks up every widget by its path in the prefab, so these strings must follow the
        /// hierarchy. The tag images are hidden here so that later showings only need to switch on
        /// the one they use.
        /// </summary>
        protected override void BindGameObject()
        {
            base.BindGameObject();
            Transform imageRoot = Bind<Transform>(iu, "ImageRoot");
            Transform txtRoot = Bind<Transform>(iu, "TxtRoot");
            txtTaskName = Bind<Text>(txtRoot, "TxtTaskName");
            scrollRect = Bind<ScrollRect>(txtRoot, "ScrollRect");
            // The content text is looked up under the ScrollRect's own transform, not under
            // TxtRoot.
            txtTaskContent = Bind<Text>(scrollRect.transform, "Mask/TxtContent");
            txtTaskRoleName = Bind<Text>(txtRoot, "TxtRoleName");
            Transform taskTag = Bind<Transform>(imageRoot, "TaskTag");
            for (int i = 0; i < imgTaskTag.Length; i++)
            {
                // Images are taken by child position, not by name, so reordering TaskTag's
                // children changes which image each m_ShowImgID selects.
                imgTaskTag[i] = Bind<Image>(taskTag.GetChild(i));
                // 预制体中各标签图初始隐藏，只显示本次结果的那一张
                imgTaskTag[i].enabled = false;
            }
            imgButtomBGSmall = Bind<Image>(imageRoot, "ImgButtomBGSmall");
            imgButtomBGBig = Bind<Image>(imageRoot, "ImgButtomBGBig");
            Transform buttomTag = Bind<Transform>(imageRoot, "ButtomTag");
            for (int i = 0; i < imgButtomTag.Length; i++)
            {
                // Images are looked up by the names ImgTag0 to ImgTag3, so the index here and the
                // random index in InitButtomContent refer to the same image.
                imgButtomTag[i] = Bind<Image>(buttomTag, "ImgTag" + i);
                imgButtomTag[i].enabled = false;
            }
            btnComplete = Bind<Button>(imageRoot, "BtnComplete");
            Transform buttomContent = Bind<Transform>(iu, "ButtomContent/Mask/Content");
            transFood = Bind<Transform>(buttomContent, "Food");
            txtFoodAmount = Bind<Text>(transFood, "TxtAmount");
            transSurvive = Bind<Transform>(buttomContent, "Survivor");
            txtSurvive = Bind<Text>(transSurvive, "TxtAmount");
            transLive = Bind<Transform>(buttomContent, "Live");
            txtLive = Bind<Text>(transLive, "TxtAmount");
            transBuilding = Bind<Transform>(buttomContent, "Building");
            txtBuilding = Bind<Text>(transBuilding, "TxtAmount");
            transHappiness = Bind<Transform>(buttomContent, "Happiness");
            txtHappiness = Bind<Text>(transHappiness, "TxtAmount");
            transSoldier = Bind<Transform>(buttomContent, "Soldier");
            txtSoldier = Bind<Text>(transSoldier, "TxtAmount");
            transDie = Bind<Transform>(buttomContent, "Die");
            txtDie = Bind<Text>(transDie, "TxtAmount");
            transHurt = Bind<Transform>(buttomContent, "Hurt");
            txtHurt = Bind<Text>(transHurt, "TxtAmount");
            transEquip = Bind<Transform>(buttomContent, "Equip");
            txtEquip = Bind<Text>(transEquip, "TxtAmount");
            transDefense = Bind<Transform>(buttomContent, "Defense");
            txtDefense = Bind<Text>(transDefense, "TxtAmount");            
            transZombies = Bind<Transform>(buttomContent, "Zombies");
            txtZombies = Bind<Text>(transZombies, "TxtAmount");
            transZombiesKilled = Bind<Transform>(buttomContent, "ZombiesKilled");
            txtZombiesKilled = Bind<Text>(transZombiesKilled, "TxtAmount");
            transScientist = Bind<Transform>(buttomContent, "Scientist");
            txtScientist = Bind<Text>(transScientist, "TxtAmount");

            transRightContent = Bind<Transform>(iu, "RightContent/Mask/Content");
            // The template card sits inside the right content, and clones are placed under the
            // same parent.
            goTemp = Bind<Transform>(transRightContent, "Temp").gameObject;

            Transform middle = Bind<Transform>(iu, "MiddleContent");
            imgTodayInfo = Bind<Image>(middle, "ImgTodayInfo");
            imgAttack = Bind<Image>(middle, "ImgAttack");
        }

        /// <summary>
        /// 创建内容
        /// </summary>
        protected override void CreatContent()
        {
            _content = new TaskSettleContent(this);
        }

        protected override void EventBind()
        {
            base.EventBind();
            // Both listeners run on a click, in the order they were added: first the page handler,
            // then the click sound.
            btnComplete.onClick.AddListener(BtnCompleteClick);
            btnComplete.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            // This removes every listener on the button, including any that EventBind did not add.
            btnComplete.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 点击继续按钮
        /// </summary>
        private void BtnCompleteClick()
        {
            // The callback is called first and the close request second, so whatever the callback
            // does happens while this page is still open.
            _taskSettleData.FormData.m_YesOrNoBackCall(true);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.TaskSettleView, false);
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        protected override void BtnCloseClick()
        {
            // Closing the page counts as completing it, so the callback receives true here as
            // well.
            BtnCompleteClick();
        }
        /// <summary>
        /// 点击是按钮
        /// </summary>
        private void BtnYesClick()
        {
            _taskSettleData.FormData.m_YesOrNoBackCall(true);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.TaskSettleView, false);
        }

        /// <summary>
        /// 点击否按钮
        /// </summary>
        private void BtnNoClick()
        {
            _taskSettleData.FormData.m_YesOrNoBackCall(false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.TaskSettleView, false);
        }

        public override void ShowPage(DataBase data)
        {
            base.ShowPage(data);
            // Puts the task text back at its start position on every showing, since the ScrollRect
            // otherwise keeps the scroll offset from the last task. Vector2.zero converts to a
            // Vector3 with z = 0.
            scrollRect.content.localPosition = Vector2.zero;
            // The sections are filled before the root is activated, so the page never appears with
            // the previous task's contents.
            InitPage();
            iu.gameObject.SetActive(true);

        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        private void InitPage()
        {
            // Each step is a separate call, so when InitButtomContent returns early on a missing
            // attribute table, the middle and right sections are still filled.
            InitTaskSettle();
            InitButtomContent();
            InitMiddleContent();
            InitRightContent();
        }

        /// <summary>
        /// 设置任务结算数据
        /// </summary>
        public void SetTaskSettleData(TaskSettleData tasksettledata)
        {
            _taskSettleData = tasksettledata;
            // The data is stored before the open request so that it is already in place whenever
            // the page is filled.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.TaskSettleView, true);
        }

        /// <summary>
        /// 初始化任务结算
        /// </summary>
        private void InitTaskSettle()
        {
            txtTaskName.text = _taskSettleData.FormData.m_Title;
            // Titles longer than five characters get no extra letter spacing. A four-character
            // title is drawn with spacing 20 and a six-character one with 0. The TxtTaskName
            // object must carry a LetterSpacing component.
            if (_taskSettleData.FormData.m_Title.Length > 5)
            {
                txtTaskName.GetComponent<LetterSpacing>().spacing = 0f;
            } else
            {
                txtTaskName.GetComponent<LetterSpacing>().spacing = 20f;
            }
            txtTaskContent.text = _taskSettleData.FormData.ShowText;
            txtTaskRoleName.text = _taskSettleData.FormData.m_ShowPlayerName;
        }

        /// <summary>
        /// 初始化底部部分
        /// </summary>
        private void InitButtomContent()
        {
            //得到数据的字段
            Dictionary<AttriType, int> dicts = _taskSettleData.FormData.m_AttriTable;
            // With no table the method logs and stops, so the bottom tag, background and rows keep
            // whatever the previous showing set.
            if (dicts == null)
            {
                Utils.DebugMessage("消息属性字典为空！！！");
                return;

            }
            // Hides the tag chosen last time before picking a new one, so that only one tag is
            // lit.
            if (imgCurrentButtomTag != null)
            {
                imgCurrentButtomTag.enabled = false;
            }
            // Random.Range with int arguments excludes its upper bound, so index is 0 to 3,
            // matching the four entries of imgButtomTag.
            int index = UnityEngine.Random.Range(0, 4);
            imgCurrentButtomTag = imgButtomTag[index];
            imgCurrentButtomTag.enabled = true;

            // Any attribute at all selects the small background. An empty table selects the big
            // one, and since no key matches below, every row is hidden.
            if(dicts.Count > 0)
            {
                imgButtomBGSmall.enabled = true;
                imgButtomBGBig.enabled = false;
            } else
            {
                imgButtomBGSmall.enabled = false;
                imgButtomBGBig.enabled = true;
            }
            // Each block below shows its row only when the key is present. It writes the amount
            // with a leading plus for positive values, while negatives get their minus from
            // ToString and zero shows as a bare 0: 5 gives +5, -3 gives -3, 0 gives 0.
            if (dicts.ContainsKey(AttriType.Attack))
            {
                transSoldier.gameObject.SetActive(true);
                txtSoldier.text = string.Empty;
                if (dicts[AttriType.Attack] > 0)
                {
                    txtSoldier.text = "+";
                }
                // Attack is shown in tenths as a float: 25 becomes +2.5, 30 becomes +3 and -15
                // becomes -1.5. The decimal separator follows the current culture.
                txtSoldier.text += (dicts[AttriType.Attack]/10f).ToString();
            } else
            {
                transSoldier.gameObject.SetActive(false);
            }

            if (dicts.ContainsKey(AttriType.Building))
            {
                transBuilding.gameObject.SetActive(true);
                txtBuilding.text = string.Empty;
                if (dicts[AttriType.Building] > 0)
                {
                    txtBuilding.text = "+";
                }
                txtBuilding.text += dicts[AttriType.Building].ToString();
            } else
            {
                transBuilding.gameObject.SetActive(false);
            }

            // AttriType.Death fills the row named Die.
            if (dicts.ContainsKey(AttriType.Death))
            {
                transDie.gameObject.SetActive(true);
                txtDie.text = string.Empty;
                if (dicts[AttriType.Death] > 0)
                {
                    txtDie.text = "+";
                }
                txtDie.text += dicts[AttriType.Death].ToString();
            } else
            {
                transDie.gameObject.SetActive(false);
            }

            if (dicts.ContainsKey(AttriType.Defense))
            {
                transDefense.gameObject.SetActive(true);
                txtDefense.text = string.Empty;
                if (dicts[AttriType.Defense] > 0)
                {
                    txtDefense.text = "+";
                }
                txtDefense.text += dicts[AttriType.Defense].ToString();
            } else
            {
                transDefense.gameObject.SetActive(false);
            }

            if (dicts.ContainsKey(AttriType.Food))
            {
                transFood.gameObject.SetActive(true);
                txtFoodAmount.text = string.Empty;
                if (dicts[AttriType.Food] > 0)
                {
                    txtFoodAmount.text = "+";
                }
                txtFoodAmount.text += dicts[AttriType.Food].ToString();
            } else
            {
                transFood.gameObject.SetActive(false);
            }

            if (dicts.ContainsKey(AttriType.Equip))
            {
                transEquip.gameObject.SetActive(true);
                txtEquip.text = string.Empty;
                if (dicts[AttriType.Equip] > 0)
                {
                    txtEquip.text = "+";
                }
                txtEquip.text += dicts[AttriType.Equip].ToString();
            } else
            {
                transEquip.gameObject.SetActive(false);
            }

            if (dicts.ContainsKey(AttriType.Happiness))
            {
                transHappiness.gameObject.SetActive(true);
                txtHappiness.text = string.Empty;
                if (dicts[AttriType.Happiness] > 0)
                {
                    txtHappiness.text = "+";
                }
                txtHappiness.text += dicts[AttriType.Happiness].ToString();
            } else
            {
                transHappiness.gameObject.SetActive(false);
            }

            // AttriType.Injured fills the row named Hurt.
            if (dicts.ContainsKey(AttriType.Injured))
            {
                transHurt.gameObject.SetActive(true);
                txtHurt.text = string.Empty;
                if (dicts[AttriType.Injured] > 0)
                {
                    txtHurt.text = "+";
                }
                txtHurt.text += dicts[AttriType.Injured].ToString();
            } else
            {
                transHurt.gameObject.SetActive(false);
            }

            // AttriType.Population fills the row named Survivor.
            if (dicts.ContainsKey(AttriType.Population))
            {
                transSurvive.gameObject.SetActive(true);
                txtSurvive.text = string.Empty;
                if (dicts[AttriType.Population] > 0)
                {
                    txtSurvive.text = "+";
                }
                txtSurvive.text += dicts[AttriType.Population].ToString();
            } else
            {
                transSurvive.gameObject.SetActive(false);
            }
            // AttriType.Tech fills the row named Scientist.
            if (dicts.ContainsKey(AttriType.Tech))
            {
                transScientist.gameObject.SetActive(true);
                txtScientist.text = string.Empty;
                if (dicts[AttriType.Tech] > 0)
                {
                    txtScientist.text = "+";
                }
                txtScientist.text += dicts[AttriType.Tech].ToString();
            }
            else
            {
                transScientist.gameObject.SetActive(false);
            }
            // AttriType.BuildingCap fills the row named Live.
            if (dicts.ContainsKey(AttriType.BuildingCap))
            {
                transLive.gameObject.SetActive(true);
                txtLive.text = string.Empty;
                if (dicts[AttriType.BuildingCap] > 0)
                {
                    txtLive.text = "+";
                }
                txtLive.text += dicts[AttriType.BuildingCap].ToString();
            }
            else
            {
                transLive.gameObject.SetActive(false);
            }
            if (dicts.ContainsKey(AttriType.Zombies))
            {
                transZombies.gameObject.SetActive(true);
                txtZombies.text = string.Empty;
                if (dicts[AttriType.Zombies] > 0)
                {
                    txtZombies.text = "+";
                }
                txtZombies.text += dicts[AttriType.Zombies].ToString();
            }
            else
            {
                transZombies.gameObject.SetActive(false);
            }
            if (dicts.ContainsKey(AttriType.ZombiesKilled))
            {
                transZombiesKilled.gameObject.SetActive(true);
                txtZombiesKilled.text = string.Empty;
                if (dicts[AttriType.ZombiesKilled] > 0)
                {
                    txtZombiesKilled.text = "+";
                }
                txtZombiesKilled.text += dicts[AttriType.ZombiesKilled].ToString();
            }
            else
            {
                transZombiesKilled.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 初始化中间部分
        /// </summary>
        private void InitMiddleContent()
        {
            // Hides the image shown last time, then shows the one at m_ShowImgID. An ID outside 0
            // to 5 throws IndexOutOfRangeException before any new image is enabled.
            if (currentImgTaskTag != null)
            {
                currentImgTaskTag.enabled = false;
            }
            currentImgTaskTag = imgTaskTag[_taskSettleData.FormData.m_ShowImgID];
            currentImgTaskTag.enabled = true;
        }

        /// <summary>
        /// 初始化右侧的内容部分
        /// </summary>
        private void InitRightContent()
        {
            //重置所有右侧的item
            ResetTaskViewItems();
            // One counter runs across all five lists, so cards appear in the order deaths,
            // injured, recruits, squares, equipment. For example, with two deaths and one recruit
            // the cards take indexes 0, 1 and 2. Each list is read through Count directly, so none
            // of them may be null.
            int itemindex = 0;

            //死亡名单
            int deathcount = _taskSettleData.FormData.m_DeathPlayers.Count;
            if (deathcount > 0)
            {
                Utils.DebugMessage("死亡！");
                for (int i = 0; i < deathcount; i++)
                {
                    TaskSettleViewItem settleitem = GetTaskSettleItem(itemindex++);
                    settleitem.SetSurvivorInfo(_taskSettleData.FormData.m_DeathPlayers[i], SurvivorType.DIE);
                }
            }

            //受伤名单
            int injuredcount = _taskSettleData.FormData.m_InjuredPlayers.Count;
            if (injuredcount > 0)
            {
                Utils.DebugMessage("受伤！");
                for (int i = 0; i < injuredcount; i++)
                {
                    TaskSettleViewItem settleitem = GetTaskSettleItem(itemindex++);
                    settleitem.SetSurvivorInfo(_taskSettleData.FormData.m_InjuredPlayers[i], SurvivorType.HURT);
                }

                #region 受伤人员引导
                // The guide for injured survivors is requested with key "1", and only when at
                // least one injured card was added.
                UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.TASK_SETTLE, "1");
                #endregion
            }

            //招募名单
            int recruitcount = _taskSettleData.FormData.m_RecruitPlayers.Count;
            if (recruitcount > 0)
            {
                Utils.DebugMessage("招募！");
                for (int i = 0; i < recruitcount; i++)
                {
                    TaskSettleViewItem settleitem = GetTaskSettleItem(itemindex++);
                    // Recruits use SetSurvivorInfo's default type, so their cards carry neither
                    // the dead nor the hurt badge.
                    settleitem.SetSurvivorInfo(_taskSettleData.FormData.m_RecruitPlayers[i]);
                }
            }

            //获得建筑名单
            int squarecount = _taskSettleData.FormData.m_Square.Count;
            if (squarecount > 0)
            {
                Utils.DebugMessage("收复区域！");
                for (int i = 0; i < squarecount; i++)
                {
                    TaskSettleViewItem settleitem = GetTaskSettleItem(itemindex++);
                    settleitem.SetBuildingInfo(_taskSettleData.FormData.m_Square[i]);
                }
            }

            //装备名单
            int equipcount = _taskSettleData.FormData.m_GotEquips.Count;
            if (equipcount > 0)
            {
                Utils.DebugMessage("得到装备！");
                for (int i = 0; i < equipcount; i++)
                {
                    TaskSettleViewItem settleitem = GetTaskSettleItem(itemindex++);
                    settleitem.SetEquipInfo(_taskSettleData.FormData.m_GotEquips[i]);
                }
                #region 获取装备引导
                // The equipment guide, key "0", is requested after the injured one when both lists
                // have entries.
                UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.TASK_SETTLE, "0");
                #endregion                
            }
        }

        /// <summary>
        /// Returns the card for position index, cloning goTemp when the pool is too short. With
        /// three pooled cards, indexes 0 to 2 reuse them, while index 3 passes the 3 &gt; 2 test,
        /// so a fourth clone is made and appended at position 3.
        /// </summary>
        private TaskSettleViewItem GetTaskSettleItem(int index)
        {
            int itemcount = listItems.Count;
            TaskSettleViewItem item = null;
            if (index > itemcount - 1)
            {
                // The clone goes under the template's parent. The template must carry a
                // TaskSettleViewItem component for GetComponent to find one.
                Transform newitem = Utils.CreatNewGameObject(goTemp, goTemp.transform.parent);
                item = newitem.GetComponent<TaskSettleViewItem>();
                listItems.Add(item);
            } else
            {
                item = listItems[index];
            }
            // Reused cards were deactivated by ResetTaskViewItems, so every returned card is
            // switched on here.
            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>
        /// Hides every pooled card without destroying it. Cards the next fill does not request stay
        /// hidden.
        /// </summary>
        private void ResetTaskViewItems()
        {
            int count = listItems.Count;
            for (int i = 0; i < count; i++)
            {
                if (listItems[i].gameObject.activeSelf)
                {
                    listItems[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 隐藏页面
        /// </summary>
        public override void HidePage()
        {
            base.HidePage();
            ResetPage();
            // This deactivates the same root that ShowPage activates.
            iu.gameObject.SetActive(false);
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void ResetPage()
        {
            
        }
    }
}
