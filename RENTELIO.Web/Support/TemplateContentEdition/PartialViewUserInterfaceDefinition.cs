/*
 * Renders a template-editing UI through a named partial view, located under a base path shared by
 * all instances and given the current template view model.
 */
using System;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using RENTELIO.Web.Models.Infrastructure;

namespace RENTELIO.Web.Support.TemplateContentEdition
{
    public class PartialViewUserInterfaceDefinition : IUserInterfaceDefinition
    {
        public PartialViewUserInterfaceDefinition(string viewName)
        {
            ViewName = viewName;
        }

        public string ViewName { get; private set; }

        public string ViewFullPath
        {
            get 
            { 
                // A base path "~/Views/T/" with name "Edit" gives "~/Views/T/Edit.cshtml"; an
                // unset base path formats as empty, leaving just "Edit.cshtml".
                return String.Format(
                    "{0}{1}.cshtml",
                    TemplateContentEditionViewsBasePath,
                    ViewName
                );
            }
        }

        public MvcHtmlString Apply(HtmlHelper<TemplateViewModel> html)
        {
            return html.Partial(ViewFullPath, html.ViewData.Model);
        }

        public static string TemplateContentEditionViewsBasePath { get; set; }
    }
}
