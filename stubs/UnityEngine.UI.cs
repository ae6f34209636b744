// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): only the members
// that src/ calls. Nothing is drawn, and no event system runs: the host calls the handlers as Unity's would.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        float fill = 1;

        // Kept within 0..1, as Unity's Image does.
        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}
