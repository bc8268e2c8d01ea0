// Stand-in for UnityEngine.UI's Graphic, Image, Text and GraphicRaycaster (Unity UI): they keep values, draw nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
