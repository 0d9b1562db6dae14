/*
 * Holds string keys that name how a property is presented or edited, such as single-line,
 * multi-line, HTML or date-time input.
 */
using System;

namespace CALRIBEX.LANVARO
{
    public class PropertyContext
    {
        public const string SINGLELINE = "SingleLine";
        public const string MULTILINE = "MultiLine";
        public const string SUGGESTION = "Suggest";
        public const string HTML = "Html";
        public const string HTML_TEMPLATE = "HtmlTemplate";
        public const string SLIDER = "Ranged";
        /// <summary>
        /// DEFAULT is null, so a property with no context set compares equal to it.
        /// </summary>
        public const string DEFAULT = null;
        public const string DATETIME = "DateTime";
        public const string EMAIL = "Email";
        public const string HYPERLINK = "Hyperlink";
    }
}
