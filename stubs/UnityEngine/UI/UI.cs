// Stand-in for Unity's UI package (UnityEngine.UI: Text, Image, Button, ScrollRect): only the
// members the game's scripts, the example and the tests call. There is no Unity here.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = Color.black;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        /// <summary>1 at the top of the content, 0 at its bottom.</summary>
        public float verticalNormalizedPosition = 1;
    }
}
