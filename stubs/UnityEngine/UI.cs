// Stand-in for the Unity engine: the UI widgets (UnityEngine.UI) and pointer events (UnityEngine.EventSystems).
// Not the engine; widgets keep their values, nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class InputField : MonoBehaviour
    {
        string value = "";

        /// <summary>The Text that shows the field's text.</summary>
        public Text textComponent { get; set; }

        public string text
        {
            get => value;
            set
            {
                this.value = value ?? "";
                if (textComponent != null) textComponent.text = this.value;
            }
        }
    }

    /// <summary>A tap flips isOn, as on the device.</summary>
    public class Toggle : MonoBehaviour, EventSystems.IPointerClickHandler
    {
        public bool isOn { get; set; }

        public void OnPointerClick(EventSystems.PointerEventData eventData) { isOn = !isOn; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
