/*
 * Checks the UI plumbing: toasts sent as events, the pop-up window's two buttons, the event
 * center's queued delivery, and the singleton base. Each test calls Host.Start and then advances
 * with EngineLoop.Frame or Do("wait N"). These steps show that events are held until the next
 * frame and that toasts stay on screen for their given delay.
 */
using System.Collections.Generic;
using GameUI;
using UIContent;
using UnityEngine;
using Xunit;
using static Host;

public class UIEventTests
{
    [Fact]
    public void PopMessageShowsAToastThatFadesAfterItsDelay()
    {
        Host.Start();
        UIEventCenter.Instance.EventSend(UIEventID.UIEventID_PopMessage, new PopMessageEvent("食物不足", 2f));
        // The toast shows only after a frame, because sent events wait for the next frame.
        EngineLoop.Frame();
        Assert.Contains("\"食物不足\"", Show());
        Do("wait 2");
        Assert.Contains("\"食物不足\"", Show());
        // With a delay of 2, the toast is still there after 2 seconds and gone one second later.
        Do("wait 1");
        Assert.DoesNotContain("食物不足", Show());
    }

    [Fact]
    public void PopUpWindowRunsTheCallbackOfItsButtonAndCloses()
    {
        Host.Start();
        GameUIManager root = UISingletonBase<GameUIManager>.Instance;
        List<string> calls = new List<string>();
        // Each button runs only its own callback and closes the window. The window is opened again
        // to test No.
        root.PageOperation(UIPage.PopUpWindowsUI, true, new PopMessageData("覆盖存档？", () => calls.Add("ok"), () => calls.Add("no")));
        Assert.Contains("UIRoot/PopUpWindowsUI/TxtTag \"覆盖存档？\"", Show());
        Click("UIRoot/PopUpWindowsUI/BtnOk");
        Assert.Equal(new[] { "ok" }, calls);
        Assert.DoesNotContain("PopUpWindowsUI", Show());

        root.PageOperation(UIPage.PopUpWindowsUI, true, new PopMessageData("覆盖存档？", () => calls.Add("ok"), () => calls.Add("no")));
        Click("UIRoot/PopUpWindowsUI/BtnNo");
        Assert.Equal(new[] { "ok", "no" }, calls);
        Assert.DoesNotContain("PopUpWindowsUI", Show());
    }

    [Fact]
    public void EventCenterDeliversOnTheNextFrameToTheFirstListenerOnce()
    {
        Host.Start();
        List<string> got = new List<string>();
        UIEventCenter center = UISingletonBase<UIEventCenter>.Instance;
        center.AddEventListen(UIEventID.UIEventID_StartNext, e => got.Add("first " + (e == null ? "null" : ((PopMessageEvent)e).StrContent)));
        center.AddEventListen(UIEventID.UIEventID_StartNext, e => got.Add("second"));
        center.EventSend(UIEventID.UIEventID_StartNext, new PopMessageEvent("a"));
        center.EventSend(UIEventID.UIEventID_StartNext, new PopMessageEvent("b"));
        // Nothing has been delivered yet; both sends wait for the next frame.
        Assert.Empty(got);
        EngineLoop.Frame();
        center.EventSend(UIEventID.UIEventID_StartNext);
        EngineLoop.Frame();
        // Only the first listener for the id is called, once for each send and in send order. A
        // send without data passes null.
        Assert.Equal(new[] { "first a", "first b", "first null" }, got);

        // After RemoveEventListen, sends to the id reach no one.
        center.RemoveEventListen(UIEventID.UIEventID_StartNext);
        center.EventSend(UIEventID.UIEventID_StartNext);
        EngineLoop.Frame();
        Assert.Equal(3, got.Count);
    }

    [Fact]
    public void SingletonIsOneInstanceAndIsRecreatedAfterDestroy()
    {
        Host.Start();
        UIEventCenter first = UISingletonBase<UIEventCenter>.Instance;
        Assert.Same(first, UIEventCenter.Instance);
        // Reaching the instance through the base class or the derived class gives the same object,
        // and the scene holds just one.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(UIEventCenter)));

        first.DestroyInstance();
        // A frame passes before Instance is read again. The new instance is a different object.
        EngineLoop.Frame();
        UIEventCenter second = UIEventCenter.Instance;
        Assert.NotSame(first, second);
        // Unity's overloaded != also treats a destroyed object as null, so this checks that the
        // new instance is alive.
        Assert.True(second != null);
    }
}
