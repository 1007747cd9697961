using System;
using System.Text.RegularExpressions;
using System.Web;

namespace Bravatia.Modules.Unoslider.Components
{
    class Utils
    {
        public static string StripHtml(string html)
        {
            // The lazy match stops at the first '>', and '.' does not cross line breaks, so a tag
            // split over lines is kept.
            return Regex.Replace(html, "<.*?>", string.Empty);
        }

        public static string Substring(string text, int Length)
        {
            if (text.Length > Length)
            {
                // For example, ("abcdef", 3) gives "abc...", so the result can be three characters
                // longer than Length.
                return text.Substring(0, Length) + "...";
            }
            else
            {
                return text;
            }
        }
    }
}
