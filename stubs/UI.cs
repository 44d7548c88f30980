// A stand-in for the Unity engine: the UI text, the canvas and the event system's pointer.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void Awake()
        {
            if (current == null)
                current = this;
        }

        // True while the mouse button was pressed on a UI element.
        public bool IsPointerOverGameObject() => Input.overUI;
    }

    /// <summary>The host calls these when the pointer acts on the element.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }
    }
}
