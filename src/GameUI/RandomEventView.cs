/*
 * Shows a random event's outcome in a Unity page: its title and text, a strip of signed attribute
 * changes, a randomly picked background, a list of affected survivors, lost areas and gained
 * equipment, and either one complete button or a yes/no pair. SetTaskSettleData stores the event
 * data and then asks GameUIManager to open this page. ShowPage runs InitPage, whose four steps all
 * read FormData from that stored object. The complete, close, yes and no handlers each pass true
 * or false to FormData's m_YesOrNoBackCall and then ask the manager to close the page. Rows in the
 * right-hand list are pooled, cloned from a template and hidden rather than destroyed between
 * showings.
 */
using UIContent;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameUI
{
	public class RandomEventView : UIBehaviour
    {
        #region 变量
        private Button btnComplete;
        private Text txtTaskName;
        private Text txtTaskContent;
        private Text txtTaskRoleName;
        private Transform transRightContent;

        /// <summary>
        /// Template row for the right-hand list; every clone is created under the same parent, so
        /// clones are siblings of it.
        /// </summary>
        private GameObject goTemp;

        /// <summary>
        /// Each pair below is one entry of the bottom strip: InitButtomContent toggles the
        /// Transform and writes the signed value into its Text.
        /// </summary>
        private Transform transFood;
        private Text txtFoodAmount;

        private Transform transSurvive;
        private Text txtSurvive;

        private Transform transLive;
        private Text txtLive;

        private Transform transBuilding;
        private Text txtBuilding;

        private Transform transHappiness;
        private Text txtHappiness;

        private Transform transSoldier;
        private Text txtSoldier;

        private Transform transDie;
        private Text txtDie;

        private Transform transHurt;
        private Text txtHurt;

        private Transform transEquip;
        private Text txtEquip;
        
        private Transform transDefense;
        private Text txtDefense;
        
        private Transform transZombies;
        private Text txtZombies;
        
        private Transform transZombiesKilled;
        private Text txtZombiesKilled;
        
        private Transform transScientist;
        private Text txtScientist;
        
        /// <summary>
        /// Parent of btnYes and btnNo; it is shown instead of btnComplete when the event needs a
        /// choice.
        /// </summary>
        private Transform transExtraButtonRoot;
        private Button btnYes;
        private Button btnNo;

        private ScrollRect scrollRect;
        /// <summary>
        /// The background enabled by the last InitMiddleContent, kept so the next call can switch
        /// it off before enabling another.
        /// </summary>
        private Image imgCurrentContentBG;
        /// <summary>
        /// Both arrays have two slots because InitMiddleContent picks an index with Random.Range(0,
        /// 2). ResetPage walks imgContentTag.Length and uses the same index into imgContentBg, so
        /// the two arrays must stay the same length.
        /// </summary>
        private Image[] imgContentBg = new Image[2];
        private Image[] imgContentTag = new Image[2];

        private RandomEventContent _content;
        /// <summary>
        /// Replaced by SetTaskSettleData; every Init step reads its FormData, so a page shown
        /// without that call reads this default instance.
        /// </summary>
        private TaskSettleData _taskSettleData = new TaskSettleData();

        /// <summary>
        /// Pool of right-hand rows; list position equals the row index handed out by
        /// GetTaskSettleItem.
        /// </summary>
        private List<TaskSettleViewItem> listItems = new List<TaskSettleViewItem>();
        #endregion

        /// <summary>
        /// All lookups are by child path, so renaming a node in the prefab breaks the matching Bind
        /// call. Every bottom-strip entry must have a child named "TxtAmount".
        /// </summary>
        protected override void BindGameObject()
        {
            base.BindGameObject();

            #region 绑定
            var tranImageRoot = Bind<Transform>(iu, "ImageRoot");
            var tranTxtRoot = Bind<Transform>(iu, "TxtRoot");

            txtTaskName = Bind<Text>(tranTxtRoot, "TxtTaskName");
            scrollRect = Bind<ScrollRect>(tranTxtRoot, "ScrollRect");
            // The event text lives inside the scroll view's mask, so it is resolved from the
            // ScrollRect's transform rather than from TxtRoot.
            txtTaskContent = Bind<Text>(scrollRect.transform, "Mask/TxtContent");
            txtTaskRoleName = Bind<Text>(tranTxtRoot, "TxtRoleName");

            var tranTaskTag = Bind<Transform>(tranImageRoot, "TaskTag");
            imgContentBg[0] = Bind<Image>(tranImageRoot, "ImgContentBG0");
            imgContentBg[1] = Bind<Image>(tranImageRoot, "ImgContentBG1");
            imgContentTag[0] = Bind<Image>(tranImageRoot, "ImgContentTag0");
            imgContentTag[1] = Bind<Image>(tranImageRoot, "ImgContentTag1");

            btnComplete = Bind<Button>(tranImageRoot, "BtnComplete");

            var tranButtomContent = Bind<Transform>(iu, "ButtomContent/Mask/Content");

            transFood = Bind<Transform>(tranButtomContent, "Food");
            txtFoodAmount = Bind<Text>(transFood, "TxtAmount");

            transSurvive = Bind<Transform>(tranButtomContent, "Survivor");
            txtSurvive = Bind<Text>(transSurvive, "TxtAmount");

            transLive = Bind<Transform>(tranButtomContent, "Live");
            txtLive = Bind<Text>(transLive, "TxtAmount");

            transBuilding = Bind<Transform>(tranButtomContent, "Building");
            txtBuilding = Bind<Text>(transBuilding, "TxtAmount");
            
            transHappiness = Bind<Transform>(tranButtomContent, "Happiness");
            txtHappiness = Bind<Text>(transHappiness, "TxtAmount");

            transSoldier = Bind<Transform>(tranButtomContent, "Soldier");
            txtSoldier = Bind<Text>(transSoldier, "TxtAmount");

            transDie = Bind<Transform>(tranButtomContent, "Die");
            txtDie = Bind<Text>(transDie, "TxtAmount");
            
            transHurt = Bind<Transform>(tranButtomContent, "Hurt");
            txtHurt = Bind<Text>(transHurt, "TxtAmount");

            transEquip = Bind<Transform>(tranButtomContent, "Equip");
            txtEquip = Bind<Text>(transEquip, "TxtAmount");
            
            transDefense = Bind<Transform>(tranButtomContent, "Defense");
            txtDefense = Bind<Text>(transDefense, "TxtAmount");
            
            transZombies = Bind<Transform>(tranButtomContent, "Zombies");
            txtZombies = Bind<Text>(transZombies, "TxtAmount");
            
            transZombiesKilled = Bind<Transform>(tranButtomContent, "ZombiesKilled");
            txtZombiesKilled = Bind<Text>(transZombiesKilled, "TxtAmount");
            
            transScientist = Bind<Transform>(tranButtomContent, "Scientist");
            txtScientist = Bind<Text>(transScientist, "TxtAmount");
            
            transRightContent = Bind<Transform>(iu, "RightContent/Mask/Content");
            // The template sits inside the right-hand scroll content, which is also where its
            // clones are added.
            goTemp = Bind<Transform>(transRightContent, "Temp").gameObject;

            var tranMiddleContent = Bind<Transform>(iu, "MiddleContent");

            transExtraButtonRoot = Bind<Transform>(tranImageRoot, "ExtraButtonRoot");

            btnYes = Bind<Button>(transExtraButtonRoot, "BtnYes");
            btnNo = Bind<Button>(transExtraButtonRoot, "BtnNo");
            #endregion
        }
        #region 事件
        #region 通用
        protected override void CreatContent()
        {
            // Kept in _content and built with this view as its argument.
            _content = new RandomEventContent(this);
        }
        /// <summary>
        /// Each button gets its click handler first and the click sound second, and the UnityEvent
        /// runs listeners in the order they were added.
        /// </summary>
        protected override void EventBind()
        {
            base.EventBind();
            
            btnComplete.onClick.AddListener(BtnCompleteClick);
            btnYes.onClick.AddListener(BtnYesClick);
            btnNo.onClick.AddListener(BtnNoClick);

            btnComplete.onClick.AddListener(ButtonClickAudio);
            btnYes.onClick.AddListener(ButtonClickAudio);
            btnNo.onClick.AddListener(ButtonClickAudio);
        }
        protected override void EventRemove()
        {
            base.EventRemove();
            
            // RemoveAllListeners drops both the handler and the sound listener added in EventBind,
            // so a later EventBind does not leave each callback running twice.
            btnComplete.onClick.RemoveAllListeners();
            btnYes.onClick.RemoveAllListeners();
            btnNo.onClick.RemoveAllListeners();
        }
        /// <summary>
        /// 完成按钮
        /// </summary>
        private void BtnCompleteClick()
        {
            // The callback runs before the close request, and completing counts as agreeing.
            _taskSettleData.FormData.m_YesOrNoBackCall(true);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.RandomEventView, false);
        }
        protected override void BtnCloseClick()
        {
            // Closing the page is treated exactly like completing it, so the event callback
            // receives true.
            BtnCompleteClick();
        }
        private void BtnYesClick()
        {
            _taskSettleData.FormData.m_YesOrNoBackCall(true);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.RandomEventView, false);
        }
        private void BtnNoClick()
        {
            // Only this path reports false to the event callback.
            _taskSettleData.FormData.m_YesOrNoBackCall(false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.RandomEventView, false);
        }
        #endregion
        #endregion

        #region 表现
        #region 通用
        public override void ShowPage(DataBase data)
        {
            base.ShowPage(data);

            // The scroll content is put back at the origin before the new text is filled in, so a
            // long previous event does not leave the view scrolled partway down.
            scrollRect.content.localPosition = Vector2.zero;
            InitPage();
            iu.gameObject.SetActive(true);
        }
        private void InitPage()
        {
            InitTaskSettle();
            InitButtomContent();
            InitMiddleContent();
            InitRightContent();
        }
        /// <summary>
        /// set任务结算面板数据
        /// </summary>
        /// <param name="tasksettledata"></param>
        public void SetTaskSettleData(TaskSettleData tasksettledata)
        {            
            // The data is stored before the open request, so InitPage, which reads only
            // _taskSettleData, sees the new event when ShowPage runs.
            _taskSettleData = tasksettledata;
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.RandomEventView, true);
        }
        /// <summary>
        /// 初始化任务结算
        /// </summary>
        private void InitTaskSettle()
        {
            txtTaskName.text = _taskSettleData.FormData.m_Title;
            // Titles longer than five characters get no extra letter spacing. For example, a
            // four-character title gets spacing 20 and a six-character title gets 0.
            if (_taskSettleData.FormData.m_Title.Length > 5)
            {
                txtTaskName.GetComponent<UnityEngine.UI.LetterSpacing>().spacing = 0;
            }
            else
            {
                txtTaskName.GetComponent<UnityEngine.UI.LetterSpacing>().spacing = 20;
            }
            txtTaskContent.text = _taskSettleData.FormData.ShowText;
            txtTaskRoleName.text = _taskSettleData.FormData.m_ShowPlayerName;
        }
        /// <summary>
        /// 初始化通用屏幕下方部分
        /// </summary>
        private void InitButtomContent()
        {
            // A choice event shows the yes/no pair and hides the complete button; any other event
            // shows only the complete button.
            if (_taskSettleData.FormData.NeedChoose)
            {
                transExtraButtonRoot.gameObject.SetActive(true);
                btnComplete.gameObject.SetActive(false);
            }
            else
            {
                transExtraButtonRoot.gameObject.SetActive(false);
                btnComplete.gameObject.SetActive(true);
            }
            // If the dictionary is null the method logs and returns after the buttons are set, and
            // the bottom entries are not touched.
            var attriD = _taskSettleData.FormData.m_AttriTable;
            if (attriD == null)
            {
                Utils.DebugMessage("消息属性字典为空！！！");
                return;
            }
            // Each attribute follows the same rule: a present key shows its entry, and an absent
            // key hides it. Positive values get a "+" prefix, while zero shows as "0" and a
            // negative value keeps its own minus sign. For example, Food 3 shows "+3" and Food -2
            // shows "-2". Keys map to entries as Attack→Soldier, Death→Die, Injured→Hurt,
            // Population→Survivor, Tech→Scientist and BuildingCap→Live.
            if(attriD.ContainsKey(AttriType.Attack))
            {
                transSoldier.gameObject.SetActive(true);
                // The text is cleared first because the "+" and the value are appended to it.
                txtSoldier.text = string.Empty;
				if (attriD[AttriType.Attack] > 0)
                {
                    txtSoldier.text = "+";
                }
                // Attack is the only attribute divided by 10 before display. For example, 25 shows
                // "+2.5" and 30 shows "+3".
                txtSoldier.text += (attriD[AttriType.Attack] / 10f).ToString();
            }
            else
            {
                transSoldier.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Building))
            {
                transBuilding.gameObject.SetActive(true);
                txtBuilding.text = string.Empty;
                if (attriD[AttriType.Building] > 0)
                {
                    txtBuilding.text = "+";
                }
                // Other attributes are appended as stored, through string concatenation, with no
                // scaling.
                txtBuilding.text += attriD[AttriType.Building];
            }
            else
            {
                transBuilding.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Death))
            {
                transDie.gameObject.SetActive(true);
                txtDie.text = string.Empty;
                if (attriD[AttriType.Death] > 0)
                {
                    txtDie.text = "+";
                }
                txtDie.text += attriD[AttriType.Death];
            }
            else
            {
                transDie.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Defense))
            {
                transDefense.gameObject.SetActive(true);
                txtDefense.text = string.Empty;
                if (attriD[AttriType.Defense] > 0)
                {
                    txtDefense.text = "+";
                }
                txtDefense.text += attriD[AttriType.Defense];
            }
            else
            {
                transDefense.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Food))
            {
                transFood.gameObject.SetActive(true);
                txtFoodAmount.text = string.Empty;
                if (attriD[AttriType.Food] > 0)
                {
                    txtFoodAmount.text = "+";
                }
                txtFoodAmount.text += attriD[AttriType.Food];
            }
            else
            {
                transFood.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Equip))
            {
                transEquip.gameObject.SetActive(true);
                txtEquip.text = string.Empty;
                if (attriD[AttriType.Equip] > 0)
                {
                    txtEquip.text = "+";
                }
                txtEquip.text += attriD[AttriType.Equip];
            }
            else
            {
                transEquip.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Happiness))
            {
                transHappiness.gameObject.SetActive(true);
                txtHappiness.text = string.Empty;
                if (attriD[AttriType.Happiness] > 0)
                {
                    txtHappiness.text = "+";
                }
                txtHappiness.text += attriD[AttriType.Happiness];
            }
            else
            {
                transHappiness.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Injured))
            {
                transHurt.gameObject.SetActive(true);
                txtHurt.text = string.Empty;
                if (attriD[AttriType.Injured] > 0)
                {
                    txtHurt.text = "+";
                }
                txtHurt.text += attriD[AttriType.Injured];
            }
            else
            {
                transHurt.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Population))
            {
                transSurvive.gameObject.SetActive(true);
                txtSurvive.text = string.Empty;
                if (attriD[AttriType.Population] > 0)
                {
                    txtSurvive.text = "+";
                }
                txtSurvive.text += attriD[AttriType.Population];
            }
            else
            {
                transSurvive.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Tech))
            {
                transScientist.gameObject.SetActive(true);
                txtScientist.text = string.Empty;
                if (attriD[AttriType.Tech] > 0)
                {
                    txtScientist.text = "+";
                }
                txtScientist.text += attriD[AttriType.Tech];
            }
            else
            {
                transScientist.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.BuildingCap))
            {
                transLive.gameObject.SetActive(true);
                txtLive.text = string.Empty;
                if (attriD[AttriType.BuildingCap] > 0)
                {
                    txtLive.text = "+";
                }
                txtLive.text += attriD[AttriType.BuildingCap];
            }
            else
            {
                transLive.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.Zombies))
            {
                transZombies.gameObject.SetActive(true);
                txtZombies.text = string.Empty;
                if (attriD[AttriType.Zombies] > 0)
                {
                    txtZombies.text = "+";
                }
                txtZombies.text += attriD[AttriType.Zombies];
            }
            else
            {
                transZombies.gameObject.SetActive(false);
            }
            if (attriD.ContainsKey(AttriType.ZombiesKilled))
            {
                transZombiesKilled.gameObject.SetActive(true);
                txtZombiesKilled.text = string.Empty;
                if (attriD[AttriType.ZombiesKilled] > 0)
                {
                    txtZombiesKilled.text = "+";
                }
                txtZombiesKilled.text += attriD[AttriType.ZombiesKilled];
            }
            else
            {
                transZombiesKilled.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 初始化随机事件中间一块区域
        /// </summary>
        private void InitMiddleContent()
        {
            // Switches off the background chosen for the previous showing so only one is ever
            // enabled.
            if (imgCurrentContentBG != null)
            {
                imgCurrentContentBG.enabled = false;
            }
            // The integer overload of Random.Range excludes its upper bound, so index is 0 or 1.
            int index = UnityEngine.Random.Range(0, 2);
            imgCurrentContentBG = imgContentBg[index];
            imgCurrentContentBG.enabled = true;

            // For an event with m_ShowImgID of -1, one of the two tags is chosen at random and the
            // EVENT_NOTHING guide is requested. The tags are switched off again only in ResetPage.
            if (_taskSettleData.FormData.m_ShowImgID == -1)
            {
                index = UnityEngine.Random.Range(0, 2);
                imgContentTag[index].enabled = true;

                UISingletonBase<UIGameConfig>.Instance.ShowGameGuide(GuideType.EVENT_NOTHING, "0", 1);
            }

        }
        /// <summary>
        /// 初始化右侧信息
        /// </summary>
        private void InitRightContent()
        {
            // Every pooled row is hidden before refilling, and itemIndex runs across all five
            // groups. Rows therefore appear in a fixed order: deaths, injured, recruits, lost
            // areas, then equipment. For example, two deaths and one injured use rows 0 and 1 for
            // the deaths and row 2 for the injured.
            ResetTaskViewItems();
            int itemIndex = 0;
            var diePlayerCount = _taskSettleData.FormData.m_DeathPlayers.Count;
            if (diePlayerCount > 0)
            {
                Utils.DebugMessage("死亡！");
                for (int i = 0; i < diePlayerCount; ++i)
                {
                    var item = GetTaskSettleItem(itemIndex++);
                    // The same row type shows deaths, injuries and recruits; only the SurvivorType
                    // passed in differs.
                    item.SetSurvivorInfo(_taskSettleData.FormData.m_DeathPlayers[i], SurvivorType.DIE); 
                }
            }
            var injuredPlayerCount = _taskSettleData.FormData.m_InjuredPlayers.Count;
            if(injuredPlayerCount > 0)
            {
                Utils.DebugMessage("受伤！");
                for (int i = 0; i < injuredPlayerCount; ++i)
                {
                    var item = GetTaskSettleItem(itemIndex++);
                    item.SetSurvivorInfo(_taskSettleData.FormData.m_InjuredPlayers[i], SurvivorType.HURT);

                }
            }
            var recruitPlayerCout = _taskSettleData.FormData.m_RecruitPlayers.Count;
            if (recruitPlayerCout > 0)
            {
                Utils.DebugMessage("招募！");
                for (int i = 0; i < recruitPlayerCout; ++i)
                {
                    var item = GetTaskSettleItem(itemIndex++);
                    item.SetSurvivorInfo(_taskSettleData.FormData.m_RecruitPlayers[i], SurvivorType.RECRUIT);
                }
            }
            var lossSquareCount = _taskSettleData.FormData.m_Lossquare.Count;
            if (lossSquareCount > 0)
            {
                Utils.DebugMessage("丢失区域！");
                for (int i = 0; i < lossSquareCount; ++i)
                {
                    var item = GetTaskSettleItem(itemIndex++);
                    // Lost areas and equipment use the row's other setters on the same pooled item
                    // type.
                    item.SetBuildingInfo(_taskSettleData.FormData.m_Lossquare[i]);
                }
            }
            var gotEquipCount = _taskSettleData.FormData.m_GotEquips.Count;
            if (gotEquipCount > 0)
            {
                Utils.DebugMessage("得到装备！");
                for (int i = 0; i < gotEquipCount; ++i)
                {
                    var item = GetTaskSettleItem(itemIndex++);
                    item.SetEquipInfo(_taskSettleData.FormData.m_GotEquips[i]);
                }
            }
        }

        private TaskSettleViewItem GetTaskSettleItem(int index)
        {
            var itemCount = listItems.Count;
            TaskSettleViewItem item = null;
            // Callers ask for indices in order from 0, so a missing index always equals the
            // current count and the appended clone lands at that position. For example, with three
            // pooled rows, index 3 clones the template and index 1 reuses listItems[1].
            if (index > itemCount - 1)
            {
                var go = Utils.CreatNewGameObject(goTemp, goTemp.transform.parent);
                item = go.GetComponent<TaskSettleViewItem>();
                listItems.Add(item);
            }
            else
            {
                item = listItems[index];
            }
            // Reused rows were hidden by ResetTaskViewItems, so each row handed out is reactivated
            // here.
            item.gameObject.SetActive(true);
            return item;
        }

        private void ResetTaskViewItems()
        {
            var itemCount = listItems.Count;
            for (int i = 0; i < itemCount; ++i)
            {
                // Rows are only hidden, never destroyed, so the pool grows to the largest list
                // shown so far and is reused afterwards.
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
            // Image state is reset before the root is deactivated, so the next showing starts with
            // no background or tag enabled.
            base.HidePage();
            ResetPage();
            iu.gameObject.SetActive(false);
        }
        /// <summary>
        /// 重置表现
        /// </summary>
        private void ResetPage()
        {
            for (int i = 0; i < imgContentTag.Length; ++i)
            {
                 // This switches off both tags and both backgrounds. imgCurrentContentBG still
                 // refers to one of them, so InitMiddleContent disabling it again has no further
                 // effect.
                 imgContentTag[i].enabled = false;
                 imgContentBg[i].enabled = false;
            }
        }
        #endregion
        #endregion
    }
}
