// Stand-in for Unity's UI package (namespace UnityEngine.UI), written for this project's scripts;
// it is not Unity's code. What the widgets show, with no renderer.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float maxValue = 1;
        public float value;
    }
}
