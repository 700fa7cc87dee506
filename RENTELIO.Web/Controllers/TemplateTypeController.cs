/*
 * Lets users in the administrator and architect roles create and edit template types through the
 * shared CRUD base controller. Each template type is built from the submitted name, description,
 * converter type name and editor view name, and every form is filled with the choices the template
 * content editor registry offers at request time.
 */
using System.Web.Mvc;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Support.BinaryContentConverters;
using RENTELIO.Web.Models.Infrastructure;
using RENTELIO.Web.Support.TemplateContentEdition;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Support;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Administrator, UserRole.Architect)]
    public class TemplateTypeController : BaseCRUDController<ITemplateType, TemplateType, TemplateTypeViewModel>
    {
        /// <summary>
        /// The converter type and view name are stored as plain strings; the registry later
        /// resolves them, and falls back to its default editor when they do not resolve.
        /// </summary>
        protected override TemplateType CreateModel(TemplateTypeViewModel viewModel)
        {
            return new TemplateType(viewModel.Name, viewModel.Description, viewModel.TemplateContentEditorConverterType, viewModel.TemplateContentEditorViewName);
        }

        protected override void PrepareViewModelForView(TemplateTypeViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);

            // The view names are read from the editor views folder on disk on each call, while the
            // converter names are the ones collected when assemblies were registered.
            viewModel.AvailableTemplateContentEditorViewNames =
                TemplateContentEditorRegistry.Instance.GetAvailableTemplateContentEditorViewNames();
            viewModel.AvailableTemplateContentEditorConverterTypes =
                TemplateContentEditorRegistry.Instance.GetAvailableTemplateContentEditorConverterTypes();
        }
    }
}
