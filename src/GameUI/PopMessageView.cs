/*
 * Shows short floating messages through a pool of PopMessageItem clones made from the first child
 * of Content. ShowPage throttles requests: after a message is shown, isShow stays false and later
 * calls are dropped until Update sees that more than 0.5 seconds have passed. Each message that is
 * shown goes to the first pooled item that is not playing, or to a new clone if every item is
 * busy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// 下飘消息
    /// </summary>
    public class PopMessageView : UISingletonBase<PopMessageView>
    {
        private Transform transContent;
        private GameObject goTemp;

        private UIContent.PopMessageContent _contnet;
        private string strMessage;
        private float currentTime;
        List<PopMessageItem> listItems = new List<PopMessageItem>();
        bool isShow = true;

        protected override void BindGameObject()
        {
            base.BindGameObject();
            transContent = Bind<Transform>(transform, "Content");
            goTemp = transContent.GetChild(0).gameObject;
        }

        public override void ShowPage(DataBase data = null)
        {
            base.ShowPage(data);
        }

        protected override void Regist()
        {
            CreatContent();
        }
        protected override void InitData()
        {
            base.InitData();
        }

        protected override void CreatContent()
        {
            base.CreatContent();
            _contnet = new UIContent.PopMessageContent(this);
        }

        public void ShowPage(string str, float delay)
        {
            strMessage = str;
            // A dropped call still overwrites strMessage, but nothing is displayed for it.
            // Example: calls at 0s, 0.3s and 0.7s show only the first and third messages.
            if (!isShow)
                return;
            isShow = false;
            InitItem(delay);
            // This marks when the message was shown. Update measures the 0.5 second gap from it
            // using time since level load.
            currentTime = Time.timeSinceLevelLoad;
        }

        void InitItem(float delay)
        {
            int count = listItems.Count;
            for (int i = 0; i < count; i++)
            {
                if (!listItems[i].isPlaying)
                {
                    listItems[i].gameObject.SetActive(true);
                    // Moving the reused item to the last sibling draws it above items that are
                    // still animating.
                    listItems[i].transform.SetAsLastSibling();
                    listItems[i].ShowPage(strMessage, delay);
                    return;
                }
            }
            // The template is never added to listItems, so it is only copied and never animated
            // itself.
            Transform trans = Utils.CreatNewGameObject(goTemp, transContent);
            PopMessageItem item = trans.GetComponent<PopMessageItem>();
            listItems.Add(item);
            item.ShowPage(strMessage,delay);
        }

        void Update()
        {
            if (!isShow && Time.timeSinceLevelLoad - currentTime > 0.5f)
                isShow = true;
        }
        public override void HidePage()
        {
            base.HidePage();
        }


    }
}
