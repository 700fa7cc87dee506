/*
 * Renders the template content editor that a template view model carries, using that editor's own
 * user interface definition.
 */
using System.Web;
using System.Web.Mvc;

using RENTELIO.Web.Models.Infrastructure;

namespace RENTELIO.Web.Support.TemplateContentEdition
{
    public static class TemplateContentEditionExtensions
    {
        public static MvcHtmlString TemplateContentEditor(this HtmlHelper<TemplateViewModel> html)
        {
            return html.ViewData.Model.ContentEditor.UserInterfaceDefinition.Apply(html);
        }
    }
}
