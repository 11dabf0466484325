// Stand-in for the Unity engine: UI parts, events and pointer data; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public int currentVertCount { get; internal set; }
        public void Clear() => currentVertCount = 0;
    }

    public class Graphic : MonoBehaviour
    {
        static readonly VertexHelper shared = new();
        public Color color = Color.white;

        /// <summary>The vertices of its last mesh, which the render step builds.</summary>
        public int vertexCount { get; private set; }

        /// <summary>A quad over its rectangle.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            // Only a vertex count is set here. No positions, colours or UVs are stored, unlike
            // Unity's VertexHelper.
            vh.currentVertCount = 4;
        }

        internal void Rebuild()
        {
            OnPopulateMesh(shared);
            vertexCount = shared.currentVertCount;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new();
    }
}
