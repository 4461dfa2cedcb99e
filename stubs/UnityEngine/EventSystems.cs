// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces the host calls when it
// clicks or hovers, the event data, and the EventSystem's selection.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;
        public static EventSystem current { get => currentSystem ? currentSystem : null; set => currentSystem = value; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() { if (!currentSystem) currentSystem = this; }

        /// <summary>
        /// This only stores the object; Unity also sends OnDeselect to the previous selection and
        /// OnSelect to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
