/*
 * Reveals the text already in its Text component one character at a time and plays a write sound
 * while typing. ShowPage reads the current text, clears it and calls Typing at an interval chosen
 * so the whole text takes about 9 seconds. HidePage or ResetData stops the sound and the timer,
 * and shows the full text if typing was cut short. Writing tells callers whether typing is still
 * in progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class TypeWriter : UIBehaviour
    {
        #region 变量命名
        Text Showtext;              //要显示的内容，设置一个组件 UI.TExt
        /// <summary>
        /// sContent and FullStr both hold the original text: Typing reads sContent by position, and
        /// ResetData restores FullStr.
        /// </summary>
        private string sContent;    //顾名思义：内容
        int curPos;                 //索引,，curPosition位置变量
        private string FullStr;     //全部内容
        float fSpeed = 0.1f;        //速度
        /// <summary>
        /// True from the start of typing until ResetData runs, which happens after the last
        /// character or on an early stop.
        /// </summary>
        public bool Writing;
        #endregion

        #region 重写方法
        protected override void BindGameObject()
        {
            // The text that gets typed out is the one in the Text component on this same object.
            Showtext = Bind<Text>(transform);
        }

        /// <summary>
        /// 开始显示文本
        /// </summary>
        public override void ShowPage(DataBase data = null)
        {
            SetContent();
        }

        public override void HidePage()
        {
            base.HidePage();
            ResetData();
        }

        /// <summary>
        /// 重置数据
        /// </summary>
        public void ResetData()
        {
            // Works whether or not typing is in progress: the sound stop and the cancel always
            // happen, and the text is filled in only while Writing is true.
            UISingletonBase<GameAudioManager>.Instance.StopAudio("write");
            if (IsInvoking())
            {
                CancelInvoke(nameof(Typing));
            }
            if (Writing)
            {
                Showtext.text = FullStr;
                Writing = false;
            }
        }

        /// <summary>
        /// 获取内容
        /// </summary>
        private void SetContent()
        {
            UISingletonBase<GameAudioManager>.Instance.PlayClip("write");
            curPos = 0;
            sContent = Showtext.text;     //游戏显示界面的文本内容
            FullStr = sContent;
            int length = sContent.Length;
            // An empty text has nothing to type: the sound stops at once.
            if (length == 0)
            {
                HidePage();
                return;
            }
            // For example, 30 characters give a 0.3-second interval, so the last character appears
            // at 8.7 seconds; longer texts type faster per character.
            fSpeed = 9f / length;          //调整一下速度，让内容出现时间可随内容的变化而变化
            Showtext.text = string.Empty;
            Writing = true;
            InvokeRepeating(nameof(Typing), 0f, fSpeed);
        }

        /// <summary>
        ///  判断播放
        /// </summary>
        void Typing()
        {
            // The repeat is cancelled during the call that adds the last character, for example at
            // curPos 29 of 30.
            if (sContent.Length - 1 == curPos)
            {
                CancelInvoke(nameof(Typing));
            }
            Showtext.text += sContent.Substring(curPos, 1);
            curPos++;
            // After the last character HidePage stops the sound. Writing is still true, so
            // ResetData writes FullStr, which by then equals the typed text, and clears Writing.
            if (sContent.Length == curPos)
            {
                Utils.DebugMessage("typing");
                HidePage();
            }
        }
        #endregion
    }
}
