using RENTELIO.Support.BinaryContentConverters;
using RENTELIO.Web.Models.Infrastructure;
using System.Web.Mvc;

namespace RENTELIO.Web.Support.TemplateContentEdition
{
    /// <summary>
    /// Pairs the converter that turns template content to and from bytes with the interface
    /// definition used to display and edit it. TemplateController gets one per template type from
    /// TemplateContentEditorRegistry.
    /// </summary>
    public class TemplateContentEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateContentEditor"/> class.
        /// </summary>
        /// <param name="converter">The content converter for the current template used by the editor.</param>
        /// <param name="userInterfaceDefinition">The user interface definition used for displaying the content.</param>
        public TemplateContentEditor(IBinaryContentConverter converter, IUserInterfaceDefinition userInterfaceDefinition)
        {
            // Neither argument is checked for null. The private setters keep both values fixed
            // after construction.
            Converter = converter;
            UserInterfaceDefinition = userInterfaceDefinition;
        }

        /// <summary>
        /// Gets the content converter for converting the content to and from
        /// binary.
        /// </summary>
        /// <value>
        /// The converter used for binary-serialization of the template content.
        /// </value>
        public IBinaryContentConverter Converter { get; private set; }
        /// <summary>
        /// Gets the user interface definition used for displaying and acquiring
        /// the template content.
        /// </summary>
        /// <value>
        /// The user interface definition applied to the template view.
        /// </value>
        public IUserInterfaceDefinition UserInterfaceDefinition { get; private set; }
    }
}
