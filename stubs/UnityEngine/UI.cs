// Stands in for the engine's UI components (public fields so views can set them by name).
namespace UnityEngine.UI
{
    /// <summary>A label.</summary>
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>Shows a sprite.</summary>
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>Sprites carry no size here, so the layout stays as it is.</summary>
        public void SetNativeSize() { }
    }

    /// <summary>Shows a texture.</summary>
    public class RawImage : MonoBehaviour
    {
        public Texture texture;

        /// <summary>Sizes the RectTransform to the texture.</summary>
        public void SetNativeSize()
        {
            var rt = GetComponent<RectTransform>();
            if (rt != null && texture != null) rt.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    /// <summary>A button; the host presses it by sending its handler method.</summary>
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>Lays children out in a grid.</summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 2;
    }

    /// <summary>A scrolling area; positions 0..1.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition = 1f;
    }
}
