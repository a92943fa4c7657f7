// Stand-in for TextMeshPro's TMP_Text and TextMeshProUGUI: hold the text and colour, nothing is laid out or drawn.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public virtual string text { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
