/*
 * Drives the dispatch page for one mission. ShowPage takes an AssignPersonData from
 * AssignPersonContent, then fills in the mission name and text, the day count, the assessment
 * lines and the survivors who can be chosen. Clicking a survivor edits the mission's executor
 * list, has the content update the assessment, and redraws the page. Confirm starts an idle
 * mission and then commits the edit; cancel rolls the edit back. Both close this page and open the
 * Task page. Row views are pooled and reused on every redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIContent;

namespace GameUI
{
    /// <summary>
    /// 派遣界面：任务名称、天数、评估，可选的幸存者；确认开始任务（或确认变更执行者），取消撤销编辑
    /// </summary>
    public class AssignPerson : UIBehaviour
    {
        private Text txtTaskName;
        private Text txtTaskDescribe;
        private Text txtDay;
        private GameObject goAssessTemp;
        private GameObject goSurvivorTemp;
        private Button btnConfirm;

        private AssignPersonContent _content;
        private AssignPersonData _assignPersonData;

        /// <summary> 评估条目与幸存者条目的池，只增不减，多余的隐藏 </summary>
        private List<Transform> listAssessItems = new List<Transform>();
        private List<Transform> listSurvivorItems = new List<Transform>();

        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtTaskName = Bind<Text>(iu, "TxtTaskName");
            txtTaskDescribe = Bind<Text>(iu, "TxtTaskDescribe");
            txtDay = Bind<Text>(iu, "Day/TxtAmount");
            goAssessTemp = Bind<Transform>(iu, "Assess/Temp").gameObject;
            goSurvivorTemp = Bind<Transform>(iu, "Survivors/Mask/Content/Temp").gameObject;
            btnConfirm = Bind<Button>(iu, "BtnConfirm");
            // btnClose is declared in the base class; here it is pointed at the cancel button.
            btnClose = Bind<Button>(iu, "BtnCancel");
        }

        protected override void InitData()
        {
            base.InitData();
            // The page title is looked up by the enum member's name.
            Bind<Text>(iu, "TxtTag").text = ConfigManager.Instance.GetGameUIPageNameText(UIPage.AssignPerson.ToString());
        }

        protected override void CreatContent()
        {
            _content = new AssignPersonContent(this);
        }

        protected override void EventBind()
        {
            base.EventBind();
            btnConfirm.onClick.AddListener(BtnConfirmClick);
            // Two listeners are added: the action first, then the click sound.
            btnConfirm.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            // RemoveAllListeners clears both listeners added in EventBind.
            btnConfirm.onClick.RemoveAllListeners();
        }

        public override void ShowPage(DataBase data = null)
        {
            base.ShowPage(data);
            UISendMissionData missionData = data as UISendMissionData;
            // Without UISendMissionData (for example null), the data from the previous call is
            // redrawn, so the first show must pass mission data.
            if (missionData != null)
            {
                _assignPersonData = _content.RequireAssignPersonData(missionData.Mission);
            }
            txtTaskName.text = _assignPersonData.CurrentMission.m_MissionTemplate.name;
            txtTaskDescribe.text = _assignPersonData.CurrentMission.m_MissionTemplate.doc;
            RefreshPage();
            iu.gameObject.SetActive(true);
        }

        public override void HidePage()
        {
            base.HidePage();
            iu.gameObject.SetActive(false);
        }

        /// <summary> 刷新天数、评估与幸存者的选中状态 </summary>
        private void RefreshPage()
        {
            // 与任务界面一致，-1天（驻守类任务）显示占位符
            txtDay.text = _assignPersonData.Day == -1 ? "‘" : _assignPersonData.Day.ToString();

            List<BaseMission.ElementValue> assess = _assignPersonData.TaskAssess;
            for (int i = 0; i < assess.Count; i++)
            {
                Text item = GetItem(listAssessItems, goAssessTemp, i).GetComponent<Text>();
                // The text whose tag is the element's name acts as a format string; {0} receives
                // the value.
                string format = ConfigManager.Instance.GetGameTextByStringTag(assess[i].Element.ToString());
                // -1 表示数值未知（未侦查）
                item.text = string.Format(format, assess[i].Value < 0 ? "?" : assess[i].Value.ToString());
            }
            HideItems(listAssessItems, assess.Count);

            List<Player> players = _assignPersonData.MissionPlayer;
            List<Player> executors = _assignPersonData.CurrentMission.m_Executors;
            // Slot i always shows players[i], which is why each survivor slot's click handler can
            // keep a fixed index.
            for (int i = 0; i < players.Count; i++)
            {
                Transform item = GetItem(listSurvivorItems, goSurvivorTemp, i);
                Bind<Text>(item, "TxtName").text = players[i].m_strName;
                // The value is divided by 10 as a float, so 45 shows as "4.5".
                Bind<Text>(item, "TxtAttribute").text = ((float)GetMainAttributeValue(players[i]) / 10).ToString();
                // A survivor is marked when they are in the mission's executor list; a null list
                // marks no one.
                Bind<Image>(item, "ImgSelect").enabled = executors != null && executors.Contains(players[i]);
            }
            HideItems(listSurvivorItems, players.Count);
        }

        /// <summary> 任务主属性对应的幸存者数值（含装备） </summary>
        private int GetMainAttributeValue(Player player)
        {
            // The mission's main attribute picks which skill is shown, and the true argument
            // counts equipment; any other value shows the total of all attributes.
            switch (_assignPersonData.CurrentMission.m_MainAttri)
            {
                case BaseMission.MissionAttri.Attack:
                    return player.GetAttack(true);
                case BaseMission.MissionAttri.Builder:
                    return player.GetBuilder(true);
                case BaseMission.MissionAttri.Leader:
                    return player.GetLeader(true);
                case BaseMission.MissionAttri.Scavenger:
                    return player.GetScavenger(true);
                case BaseMission.MissionAttri.Scientist:
                    return player.GetScientist(true);
                default:
                    return player.CalculateAttributeTotal(true);
            }
        }

        /// <summary> 取池中第index个条目，不够时从模板克隆（克隆时绑定幸存者点击） </summary>
        private Transform GetItem(List<Transform> pool, GameObject temp, int index)
        {
            // Indexes are requested in order from 0, so when the pool is short the index equals
            // its count and one clone fills exactly that slot.
            if (index > pool.Count - 1)
            {
                Transform clone = Utils.CreatNewGameObject(temp, temp.transform.parent);
                pool.Add(clone);
                if (temp == goSurvivorTemp)
                {
                    Button button = clone.GetComponent<Button>();
                    // The lambda captures this slot's index, which stays tied to the slot for as
                    // long as the pool exists.
                    button.onClick.AddListener(() => SurvivorClick(index));
                    button.onClick.AddListener(ButtonClickAudio);
                }
            }
            // Reactivates slots that an earlier, shorter redraw hid.
            pool[index].gameObject.SetActive(true);
            return pool[index];
        }

        private void HideItems(List<Transform> pool, int count)
        {
            // Hides every slot from count upward; nothing is hidden when count reaches the pool
            // size.
            for (int i = count; i < pool.Count; i++)
            {
                pool[i].gameObject.SetActive(false);
            }
        }

        /// <summary> 选中或取消选中一个幸存者，并更新评估 </summary>
        private void SurvivorClick(int index)
        {
            // The edit comes first so that the assessment update and the redraw both see the new
            // executor list.
            _assignPersonData.CurrentMission.EditExecutorList(_assignPersonData.MissionPlayer[index]);
            _content.UpdateTaskAssess();
            RefreshPage();
        }

        /// <summary>
        /// 未开始的任务先开始（无人执行时不开始，留在本页），再确认本次编辑（进行中的任务无人执行时被取消）；
        /// 之后关闭本页并刷新地块的任务界面
        /// </summary>
        private void BtnConfirmClick()
        {
            BaseMission mission = _assignPersonData.CurrentMission;
            if (mission.m_State == BaseMission.MissionState.MissionState_Idle)
            {
                mission.MissionBegin();
                // Checking the state again after MissionBegin is the only way a refused start is
                // detected here.
                if (mission.m_State == BaseMission.MissionState.MissionState_Idle)
                    return;
            }
            // Runs for both new and running missions, after a start that went through.
            mission.ExecutorsEditAffirm();
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.AssignPerson, false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Task, true);
        }

        /// <summary> 取消：撤销本次编辑，关闭本页并刷新任务界面 </summary>
        protected override void BtnCloseClick()
        {
            // Rolls back every survivor click made since the page opened.
            _assignPersonData.CurrentMission.ExecutorEditCancel();
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.AssignPerson, false);
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.Task, true);
        }
    }
}
