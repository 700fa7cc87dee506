using System.Collections.Generic;
using System.Linq;

namespace RENTELIO.Web.Support
{
    internal static class Styling
    {
        /// <summary>
        /// HTML separates multiple class names in one attribute with spaces.
        /// </summary>
        private const string ClassSeparator = " ";

        private const string HtmlClassAttribute = "class";
        /// <summary>
        /// Text box HTML class to be used on textbox input elements used for displaying a single row of text.
        /// </summary>
        public const string TextBoxClass = "text-box";
        /// <summary>
        /// Text box HTML class to be used on textarea elements used for displaying multiple rows of text.
        /// </summary>
        public const string MultiLineClass = "multi-line";
        /// <summary>
        /// Combo box (list) HTML class to be used on select elements.
        /// </summary>
        public const string ComboBoxClass = "combo-box";

        /// <summary>
        /// Appends the specified class(es) to the HTML class attribute of the specified HTML attributes. If the
        /// specified attributes contain no HTML class attribute, it is added.
        /// </summary>
        /// <param name="htmlAttributes">The HTML attributes to update.</param>
        /// <param name="classes">The class(es) to append.</param>
        public static IDictionary<string, object> DecorateWithClass(this IDictionary<string, object> htmlAttributes, params string[] classes)
        {
            // A null dictionary is replaced by a new one, so callers must use the returned
            // dictionary.
            if (htmlAttributes == null)
            {
                htmlAttributes = new Dictionary<string, object>();
            }

            // This guarantees the class key exists, so the indexer read below cannot throw
            // KeyNotFoundException.
            if (!htmlAttributes.ContainsKey(HtmlClassAttribute))
            {
                htmlAttributes.Add(HtmlClassAttribute, string.Empty);
            }

            string classAttribute = htmlAttributes[HtmlClassAttribute].ToString();
            // For example, "text-box" with classes {"a", "b"} gives "text-box a b". An empty
            // existing value gives "a b" with no leading space.
            classAttribute += (string.IsNullOrEmpty(classAttribute) ? string.Empty : ClassSeparator) + string.Join(ClassSeparator, classes);
            htmlAttributes[HtmlClassAttribute] = classAttribute;

            return htmlAttributes;
        }
    }
}
