/*
 * One pooled mission button. Task assigns a mission with ButtonSet, and OnEnable then runs
 * ButtonInit to show the mission name and denial reason and to enable or block the button through
 * CanExecute. A press shows the reason panel and highlights the button only when it is clickable.
 * A click opens AssignPerson for the mission.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GameUI
{
    public class TaskButtonClick : ButtonClickBase
    {
        private Image imgEnableSelect;
        private Text txtDescribe;
        private GameObject goSelectDescribe;
        private Text txtSelectDescribe;
        private Image imgNormalBG;
        private Image imgSelectBG;

        private BaseMission _baseMission;
        private bool isCanClick;

        /// <summary>
        /// Text colours for the released and pressed looks; ButtonInit resets to the released
        /// colour.
        /// </summary>
        private Color releaseColor = new Color(233 / 255.0f, 219 / 255.0f, 216 / 255.0f);
        private Color selectColor = new Color(245/255.0f, 233 / 255.0f, 211 / 255.0f);
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (isCanClick)
            {
                imgSelectBG.enabled = true;
                txtDescribe.color = selectColor;
            }
            // The reason panel appears on every press, clickable or not, and OnPointerUp hides it
            // again.
            goSelectDescribe.SetActive(true);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (isCanClick)
            {
                imgSelectBG.enabled = false;
                txtDescribe.color = releaseColor;
            }
            goSelectDescribe.SetActive(false);
        }

        protected override void BindGameObject()
        {
            base.BindGameObject();
            imgEnableSelect = Bind<Image>(transform, "ImgEnableSelect");
            txtDescribe = Bind<Text>(transform, "TxtDescribe");
            goSelectDescribe = Bind<Transform>(transform, "SelectDescribe").gameObject;
            txtSelectDescribe = Bind<Text>(goSelectDescribe.transform, "TxtSelectDescribe");
            imgNormalBG = Bind<Image>(transform, "ImgNormalBG");
            imgSelectBG = Bind<Image>(transform, "ImgSelectBG");
        }

        protected override void ButtonClick()
        {
            base.ButtonClick();
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.AssignPerson, true, new UISendMissionData(_baseMission));
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            ButtonInit();
        }

        /// <summary>
        /// Only stores the mission; nothing on screen changes until the next OnEnable, which is why
        /// Task cycles the active state.
        /// </summary>
        public void ButtonSet(BaseMission baseMission)
        {
            _baseMission = baseMission;
        }

        private void ButtonInit()
        {
            isCanClick = _baseMission.CanExecute();
            txtDescribe.text = _baseMission.m_MissionTemplate.name;
            // The overlay and interactable are opposites. Example: CanExecute false shows the
            // overlay and makes btnSelect non-interactable.
            imgEnableSelect.enabled = !isCanClick;
            btnSelect.interactable = isCanClick;
            txtSelectDescribe.text = _baseMission.m_executeDeniedReason;
            txtDescribe.color = releaseColor;
        }
    }

}
