// Stand-in for the licence component HiMet (DgvGJ.cs:18, DgvGJ.5.cs:400). No licence is held
// here: every check refuses, and no setting, date or file makes it pass.
using System;
using System.Text;

namespace Etable
{
    public class HiMet
    {
        public HiMet()
        {
        }

        /// <summary>
        /// Licence check; always refuses.
        /// </summary>
        public bool jcsfcs()
        {
            return false;
        }

        /// <summary>
        /// Converts base-32 digits (0-9, A-V, either case) to base-16 digits, 5 bits per input
        /// digit, grouped by 4 bits from the right.
        /// </summary>
        public static string Tran32to16(string s)
        {
            StringBuilder bits = new StringBuilder();
            foreach (char c in s.ToUpperInvariant())
            {
                int v = c >= '0' && c <= '9' ? c - '0' : c >= 'A' && c <= 'V' ? c - 'A' + 10 : -1;
                if (v < 0) throw new FormatException("不是32进制数字: " + c);
                bits.Append(Convert.ToString(v, 2).PadLeft(5, '0'));
            }
            string b = bits.ToString();
            if (b.Length % 4 != 0) b = new string('0', 4 - b.Length % 4) + b;
            StringBuilder hex = new StringBuilder();
            for (int i = 0; i < b.Length; i += 4) hex.Append(Convert.ToInt32(b.Substring(i, 4), 2).ToString("X"));
            return hex.ToString();
        }
    }
}
