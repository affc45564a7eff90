// Stand-ins for Unity's UI module (UnityEngine.UI, UnityEngine.EventSystems), Unity UI Extensions and
// TextMesh Pro, none served by any registry: the widgets hold their values; layout belongs to the renderer.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color;
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field: Unity's Slider clamps value to its range and raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing; Unity recomputes the layout under layoutRoot at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class ReorderableList : MonoBehaviour
    {
        public bool IsDraggable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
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
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public Color color;

        public float alpha
        {
            get { return color.a; }
            set { color.a = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
