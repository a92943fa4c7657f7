// Stand-in for TextMeshPro's TMP_InputField: holds text (kept to characterLimit and contentType), focus and interactable.
using System.Text;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, IntegerNumber }

        string m_Text = "";

        public ContentType contentType;

        /// <summary>0 means no limit.</summary>
        public int characterLimit;

        public bool isFocused { get; private set; }

        /// <summary>What the field shows: IntegerNumber keeps digits and a leading '-', then the text is cut to characterLimit.</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = Validate(value ?? ""); }
        }

        string Validate(string input)
        {
            if (contentType == ContentType.IntegerNumber)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in input)
                {
                    if ((c >= '0' && c <= '9') || (c == '-' && sb.Length == 0)) sb.Append(c);
                }
                input = sb.ToString();
            }
            if (characterLimit > 0 && input.Length > characterLimit) input = input.Substring(0, characterLimit);
            return input;
        }

        /// <summary>Focuses the field for typing when it is interactable.</summary>
        public void ActivateInputField() { if (interactable) isFocused = true; }

        public override void Select() { if (interactable) isFocused = true; }
    }
}
