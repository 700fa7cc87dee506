using System.Web.Mvc;
using RENTELIO.Web.Models.Infrastructure;

namespace RENTELIO.Web.Support.TemplateContentEdition
{
    /// <summary>
    /// Represents a user interface definition for editing, displaying and compiling/accepting input for converting to binary template content.
    /// </summary>
    public interface IUserInterfaceDefinition
    {
        /// <summary>
        /// Applies the user interface definition to the specified user interface, making it ready for use on a web page.
        /// </summary>
        /// <param name="html">The HTML helper of the template view.</param>
        MvcHtmlString Apply(HtmlHelper<TemplateViewModel> html);
    }
}
