using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GameUI;

namespace UIContent
{
    /// <summary>
    /// Queues UI event ids, each with the payload it was sent with, and delivers them to one
    /// listener each on the next Update.
    /// </summary>
    public class UIEventCenter : UISingletonBase<UIEventCenter>, IEventCenter
    {
        #region Constructor_Fun

        public UIEventCenter()
        {
            
        }
        #endregion

        #region Unit_Data

        private Dictionary<UIEventID, UIEventHandle> EventList = new Dictionary<UIEventID, UIEventHandle>();
        //每次发送的事件数据, 与 EventQueue 一一对应
        private Queue<IEvent> EventDataQueue = new Queue<IEvent>();
        
        private Queue EventQueue = new Queue();
        #endregion

        #region Public_Go

        /// <summary>
        /// 事件添加
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        public void AddEventListen(UIEventID id, UIEventHandle callback)
        {
            if (Instance == null)
            {
                Utils.DebugMessage("事件管理中心为空！");
                return;
            }
            // Only one callback per id: a second add is ignored silently, so a screen must remove
            // its listener before another can take the id.
            if (!EventList.ContainsKey(id))
            {
                EventList.Add(id, callback);
            }
        }

        /// <summary>
        /// 事件移除
        /// </summary>
        /// <param name="id"></param>
        public void RemoveEventListen(UIEventID id)
        {
            if (Instance == null)
            {
                Utils.DebugMessage("事件管理中心为空！");
                return;
            }
            if (EventList.ContainsKey(id))
            {
                EventList.Remove(id);
            }
        }

        /// <summary>
        /// 事件发送
        /// </summary>
        /// <param name="id"></param>
        /// <param name="evt"></param>
        public void EventSend(UIEventID id, IEvent evt = null)
        {
            EventQueue.Enqueue(id);
            EventDataQueue.Enqueue(evt);
        }
        #endregion

        #region Unit_Function

        public void BroadcastEvent()
        {
            // Events sent by a callback during broadcast join the queue and are delivered in this
            // same loop.
            while (EventQueue.Count > 0)
            {
                var eventid = (UIEventID)EventQueue.Dequeue();
                // Each send delivers its own payload once; a bare send delivers null.
                IEvent evt = EventDataQueue.Dequeue();
                // An id with no listener is dropped with its payload.
                if (EventList.ContainsKey(eventid))
                {
                    var callback = EventList[eventid];
                    callback(evt);
                }
            }
        }
        #endregion

        #region Event_Go
        private void Update()
        {
            BroadcastEvent();
        }

        protected override void OnDestroy()
        {
            UIEventCenter.Instance.DestroyInstance();
            base.OnDestroy();
        }
        #endregion

    }
}
