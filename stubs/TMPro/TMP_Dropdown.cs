// Stand-in for TextMeshPro's TMP_Dropdown: holds the selected index (-1 for a placeholder with nothing chosen).
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public int value;
    }
}
