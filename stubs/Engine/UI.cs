// Stand-in for Unity's UI system (not the game): UnityEvent/UnityAction, the pointer event
// interfaces, and the widgets the game binds (Text, Image, Button, InputField, Slider, ScrollRect,
// LetterSpacing). Nothing is drawn; the text front end reads their values.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        protected bool useLegacyMeshGeneration { get; set; } = true;

        /// <summary>Nothing is drawn, so the mesh is never asked for.</summary>
        protected virtual void OnPopulateMesh(VertexHelper toFill) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Text : MaskableGraphic
    {
        string m_text = "";
        public string text { get { return m_text; } set { m_text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }

        string m_text = "";
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
        public string text { get { return m_text; } set { m_text = value ?? ""; } }
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>On a placeholder scroll view the content is its "Mask/Content" child.</summary>
        public Transform content { get { return gameObject.placeholder ? transform.Find("Mask/Content") : null; } }
    }

    /// <summary>The game's text effect that widens the gaps between letters.</summary>
    public class LetterSpacing : MonoBehaviour
    {
        public float spacing;
    }
}
