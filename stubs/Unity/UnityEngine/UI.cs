// Stand-in for the engine's UI package (UnityEngine.UI) and its event system (UnityEngine.EventSystems):
// graphics keep their sprite, colour and text; buttons and toggles keep their listeners and are
// pressed by the start's `tap` command.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        /// <summary>
        /// Alpha is set on color at once; Unity fades the canvas renderer's alpha over the duration
        /// and leaves color as it is.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        string content = "";
        // As Unity's Text, null is kept as an empty text.
        public virtual string text { get => content; set => content = value ?? ""; }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// The event data is ignored; Unity's button also acts only on the left pointer button.
        /// </summary>
        public virtual void OnPointerClick(EventSystems.PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable, EventSystems.IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on = true;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public virtual void OnPointerClick(EventSystems.PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
    }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress { get; set; }
        public PointerEventData() { }
    }
}
