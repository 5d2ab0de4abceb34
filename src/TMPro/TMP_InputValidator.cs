/*
 * Two TextMeshPro input validators that edit the text and caret position themselves. Both reject
 * anything but 0 to 9 by returning (char)0 with the text untouched. For digits they append to the
 * text, move pos and return the character; the phone validator appends only while the text is
 * under 14 characters.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Appends at the end of the text whatever pos was, then moves pos one further.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }


    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9')
                return (char)0;

            // Only the case equal to the current length appends; earlier cases also run but only
            // set pos, which the last iteration overwrites. Typing 5 ten times from empty builds
            // "(5", "(55", "(555) ", "(555) 5" and finally "(555) 555-5555", with pos always
            // ending at the new length.
            int length = text.Length;
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                            text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch;
                        pos = 3;
                        break;

                    case 3:
                        if (i == length)
                            text += ch + ") ";
                        pos = 6;
                        break;
                    // Cases 4, 5 and 9 handle text that stops just short of a separator and add
                    // the missing part first, e.g. "(555" plus 1 becomes "(555) 1".
                    case 4:
                        if (i == length)
                            text += ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text += ch;
                        pos = 7;
                        break;

                    case 7:
                        if (i == length)
                            text += ch;
                        pos = 8;
                        break;
                    case 8:
                        if (i == length)
                            text += ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                            text += "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text += ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch;
                        pos = 13;
                        break;
                    case 13:
                        if (i == length)
                            text += ch;
                        pos = 14;
                        break;
                }
            }

            // Once the text reaches 14 characters no case matches its length, so nothing is
            // appended, pos is set to 14 and the digit is still returned.
            return ch;
        }
    }



}
