/*
 * A yes or no dialog. ShowPage takes a PopMessageData, shows its Message text and keeps the data
 * for the clicks. Either button records the choice, closes the dialog through GameUIManager and
 * then invokes the matching callback if one was given.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// 弹窗
    /// </summary>
    public class PopUpWindowsUI : UIBehaviour
    {

        private Text txtContent;
        private Button buttonYes;
        private Button buttonNo;
        bool isConfirmed;
        PopMessageData _popMessageData;


        protected override void BindGameObject()
        {
            base.BindGameObject();
            txtContent = Bind<Text>(transform, "TxtTag");
            buttonYes = Bind<Button>(transform, "BtnOk");
            buttonNo = Bind<Button>(transform, "BtnNo");
        }

        protected override void EventBind()
        {
            base.EventBind();
            buttonYes.onClick.AddListener(ButtonTrueClick);
            buttonNo.onClick.AddListener(ButtonCancleClick);
            // Sound listeners follow the action listeners, so the click sound plays after the
            // dialog has closed and the callback has run.
            buttonYes.onClick.AddListener(ButtonClickAudio);
            buttonNo.onClick.AddListener(ButtonClickAudio);
        }

        protected override void EventRemove()
        {
            base.EventRemove();
            buttonYes.onClick.RemoveAllListeners();
            buttonNo.onClick.RemoveAllListeners();
        }

        void ButtonTrueClick()
        {
            isConfirmed = true;
            // The dialog is closed before the callback runs, so the callback runs with the dialog
            // already gone and may open other pages itself.
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.PopUpWindowsUI, false);
            if (_popMessageData.PopMessageSureClickCallBack!=null)
                _popMessageData.PopMessageSureClickCallBack();
        }
        void ButtonCancleClick()
        {
            isConfirmed = false;
            UISingletonBase<GameUIManager>.Instance.PageOperation(UIPage.PopUpWindowsUI, false);
            if (_popMessageData.PopMessageCancleClickCallBack != null)
                _popMessageData.PopMessageCancleClickCallBack();
        }
        public override void ShowPage(DataBase data)
        {
            base.ShowPage(data);
            // Expects a PopMessageData. Its Message is read here and its callbacks are read on the
            // button clicks.
            _popMessageData = data as PopMessageData;
            transform.gameObject.SetActive(true);
            txtContent.text = _popMessageData.Message;
        }

        public override void HidePage()
        {
            base.HidePage();
            transform.gameObject.SetActive(false);

        }
    }
}
