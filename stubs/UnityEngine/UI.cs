// A plain stand-in for the Unity engine, written from the scripts' calls: UI graphics (Unity UI and
// TextMeshPro) that hold a colour, a sprite or a text. Nothing is drawn.
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
