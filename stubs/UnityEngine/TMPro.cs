// Stand-in for TextMeshPro: text, dropdown and input field components, and the validator base class.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }

    public abstract class TMP_InputValidator
    {
        /// <summary>Takes one typed character; returns it, or (char)0 to refuse it.</summary>
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
        public int caretPosition;
        public TMP_InputValidator inputValidator;
    }
}
