/*
 * Declares the UI event ids plus the interfaces for event payloads, handlers, self-destroying
 * objects and the event center.
 */
namespace UIContent
{
    /// <summary>
    /// 界面事件
    /// </summary>
    public enum UIEventID
    {
        UIEventID_GameGuideEvent,
        UIEventID_GameOver,
        UIEventID_GameOverTips,
        UIEventID_MainInfo,
        UIEventID_MissionEnd,
        /// <summary>
        /// Plot.ShowResult sends this with a MissionEndEvent wrapping the result form, then sends
        /// MainInfo with no payload.
        /// </summary>
        UIEventID_PlotEnd,
        UIEventID_PopMessage,
        UIEventID_StartNext,
        UIEventID_ZombiesAttack,
    }

    public delegate void UIEventHandle(IEvent evt);

    /// <summary>
    /// 事件携带的数据
    /// </summary>
    public interface IEvent
    {
        System.Enum EventType { get; }
        string ToSring();
    }

    public interface IDestroy
    {
        void DestroySelf();
    }

    /// <summary>
    /// 事件中心：每个事件一个监听，发送的事件在下一帧派发
    /// </summary>
    public interface IEventCenter
    {
        void AddEventListen(UIEventID id, UIEventHandle callback);
        /// <summary>
        /// Takes only the id, consistent with one listener per event.
        /// </summary>
        void RemoveEventListen(UIEventID id);
        void EventSend(UIEventID id, IEvent evt = null);
        void BroadcastEvent();
    }
}
