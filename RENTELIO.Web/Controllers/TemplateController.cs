/*
 * Template pages build on the AJAX-enabled CRUD base. They add three things: creation through the
 * selected template type's purpose-specific factory, view preparation that offers only enabled
 * types and attaches a content editor, and a copy action. The copy action renders a duplicate of
 * an existing template in the Create form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Infrastructure;
using RENTELIO.Web.Support;
using RENTELIO.Web.Support.TemplateContentEdition;
using NailsFramework.IoC;
using NailsFramework.Persistence;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Administrator, UserRole.Manager, UserRole.Developer, UserRole.Operator)]
    public class TemplateController : AjaxEnabledBaseCRUDController<ITemplate, Template, TemplateViewModel>
    {
        [Inject]
        public IBag<TemplateType> TemplateTypes { private get; set; }

        /// <summary>
        /// Filters the injected type bag to enabled types each time it is read; this is the list
        /// offered to the view.
        /// </summary>
        private IEnumerable<TemplateType> EnabledTemplateTypes
        {
            get
            {
                return TemplateTypes.Where(x => x.Enabled);
            }
        }

        /// <summary>
        /// TemplateTypeId must have a value, because .Value on an empty nullable throws
        /// InvalidOperationException. Purpose selects the factory: for example, Deactivation (1)
        /// calls CreateDeactivationTemplate. Every new template starts with empty content. A
        /// purpose outside the three cases leaves template null, and the as-cast also yields null
        /// if the factory returns another ITemplate type.
        /// </summary>
        protected override Template CreateModel(TemplateViewModel viewModel)
        {
            TemplateType type = TemplateTypes.GetById(viewModel.TemplateTypeId.Value);
            ITemplate template = null;

            switch (viewModel.Purpose)
            {
                case TemplatePurpose.Activation:
                    {
                        template = type.CreateActivationTemplate(viewModel.Name, viewModel.Description, new byte[0]);
                    }
                    break;
                case TemplatePurpose.Deactivation:
                    {
                        template = type.CreateDeactivationTemplate(viewModel.Name, viewModel.Description, new byte[0]);
                    }
                    break;
                case TemplatePurpose.Deployment:
                    {
                        template = type.CreateDeploymentTemplate(viewModel.Name, viewModel.Description, new byte[0]);
                    }
                    break;
            }

            return template as Template;
        }

        /// <summary>
        /// Always sets the enabled type list. When a type id is present, it fills the type name
        /// only if blank and looks up that type's editor in the registry.
        /// </summary>
        protected override void PrepareViewModelForView(TemplateViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);
            viewModel.SetAvailableTemplateTypes(EnabledTemplateTypes);

            if(viewModel.TemplateTypeId != null)
            {
                TemplateType viewModelTemplateType = TemplateTypes.GetById(viewModel.TemplateTypeId.Value);

                if (String.IsNullOrEmpty(viewModel.TemplateType))
                {
                    viewModel.TemplateType = viewModelTemplateType.Name;
                }

                viewModel.ContentEditor = TemplateContentEditorRegistry.Instance.GetEditor(viewModelTemplateType);
            }
        }

        /// <summary>
        /// Points the form at the Create action, so a copy is posted as a new template rather than
        /// an edit.
        /// </summary>
        protected virtual void PrepareViewModelForView(TemplateViewModel viewModel, int originalId)
        {
            PrepareViewModelForView(viewModel);
            viewModel.PostUrl = Url.Action("Create");
        }

        /// <summary>
        /// Builds the copy through the domain's CreateCopy and prepares it. It then cancels the
        /// current unit of work and renders the Create view with the copy, without saving it here.
        /// </summary>
        public virtual ViewResult CreateCopy(int originalId)
        {
            Template originalModel = GetModel(originalId);
            TemplateViewModel copyViewModel = new TemplateViewModel(originalModel.CreateCopy());
            PrepareViewModelForView(copyViewModel, originalId);
            CurrentUnitOfWork.Cancel();

            return View("Create", copyViewModel);
        }
    }
}
