/*
 * Shows the Visual Basic input box with the arguments taken as title, prompt, default text.
 */
using Microsoft.VisualBasic;

namespace Etable
{
    public static class InputBox
    {
        /// <summary>
        /// 输入对话框; returns "" when cancelled.
        /// </summary>
        public static string ShowInputBox(string title, string prompt, string defaultText)
        {
            return Interaction.InputBox(prompt, title, defaultText);
        }
    }
}
