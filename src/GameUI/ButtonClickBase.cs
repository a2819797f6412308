/*
 * Base for clickable UI elements: EventBind connects btnSelect's click to the overridable
 * ButtonClick; the pointer handlers do nothing unless overridden.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GameUI
{
    /// <summary>
    /// 可点击的界面元素：按下/抬起回调，点击btnSelect（默认是自身的Button）时调用ButtonClick
    /// </summary>
    public class ButtonClickBase : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        protected Button btnSelect;

        protected override void EventBind()
        {
            base.EventBind();
            // A subclass may set btnSelect before EventBind runs; otherwise the Button on this
            // object is used.
            if (btnSelect == null)
                btnSelect = Bind<Button>(transform);
            btnSelect.onClick.AddListener(ButtonClick);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { }

        public virtual void OnPointerUp(PointerEventData eventData) { }

        protected virtual void ButtonClick() { }
    }
}
