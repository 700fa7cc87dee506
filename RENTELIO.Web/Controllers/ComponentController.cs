/*
 * Serves the CRUD pages for components and, under the Versions region, the pages that list, show,
 * create, copy, edit and delete a component's versions. Injected bags supply users, server roles,
 * templates, environments, releases and versions. Filtered properties pass only enabled entries,
 * or planned and active releases, to the view models' pick lists. Form actions first call a
 * PrepareViewModelForView overload, so the lists and display names are set even when a form is
 * shown again after failed validation. The version POST actions share one pattern: validate,
 * change the domain model, then redirect to the Versions list, or on a DomainException show the
 * form with the message; Ajax requests get that result wrapped as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Support.Exceptions;
using RENTELIO.Web.Models.Development;
using RENTELIO.Web.Support.Ajax;
using NailsFramework.IoC;
using NailsFramework.Persistence;
using RENTELIO.Web.Support;
using Version = RENTELIO.Domain.Development.Version;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Administrator, UserRole.ComponentManager, UserRole.Manager, UserRole.ReleaseManager)]
    public class ComponentController : AjaxEnabledBaseCRUDController<IComponent, Component, ComponentViewModel>
    {
        [Inject]
        public IBag<User> Users { private get; set; }

        /// <summary>
        /// The Where is deferred and runs again each time the sequence is enumerated, so every view
        /// model gets the users that are enabled at that moment; the other Enabled properties work
        /// the same way.
        /// </summary>
        private IEnumerable<User> EnabledUsers
        {
            get
            {
                return Users.Where(x => x.Enabled);
            }
        }

        [Inject]
        public IBag<ServerRole> ServerRoles { private get; set; }

        private IEnumerable<ServerRole> EnabledServerRoles
        {
            get
            {
                return ServerRoles.Where(x => x.Enabled);
            }
        }

        [Inject]
        public IBag<ActivationTemplate> ActivationTemplates { private get; set; }

        private IEnumerable<ActivationTemplate> EnabledActivationTemplates
        {
            get
            {
                return ActivationTemplates.Where(x => x.Enabled);
            }
        }

        [Inject]
        public IBag<DeactivationTemplate> DeactivationTemplates { private get; set; }

        private IEnumerable<DeactivationTemplate> EnabledDeactivationTemplates
        {
            get
            {
                return DeactivationTemplates.Where(x => x.Enabled);
            }
        }

        [Inject]
        public IBag<Domain.Operations.Environment> Environments { private get; set; }

        private IEnumerable<Domain.Operations.Environment> EnabledEnvironments
        {
            get
            {
                return Environments.Where(x => x.Enabled);
            }
        }

        protected override Component CreateModel(ComponentViewModel viewModel)
        {
            // The required server role and the responsible user are looked up by the ids posted in
            // the form, while name and description come straight from the view model.
            return new Component(viewModel.Name, viewModel.Description,
                                 ServerRoles.GetById(viewModel.RequiredServerRoleId), Users.GetById(viewModel.ResponsibleId));
        }

        protected override ComponentViewModel GetViewModel(int id)
        {
            // The component view model gets the enabled environments as an array, materialised
            // once, while the pick lists set in PrepareViewModelForView come from the deferred
            // queries.
            var viewModel = new ComponentViewModel(GetModel(id), EnabledEnvironments.ToArray());
            PrepareViewModelForView(viewModel);
            return viewModel;
        }

        protected override void PrepareViewModelForView(ComponentViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);
            viewModel.SetAvailableServerRoles(EnabledServerRoles);
            viewModel.SetAvailableUsers(EnabledUsers);
            viewModel.SetAvailableActivationTemplates(EnabledActivationTemplates);
            viewModel.SetAvailableDeactivationTemplates(EnabledDeactivationTemplates);
            viewModel.SetAvailableEnvironments(EnabledEnvironments);
            // A posted form may carry only the selected ids, so missing display names are filled
            // in from the bags. Responsible and required server role are refilled when they are
            // null or empty, but the two template names only when they are null.
            if (viewModel.ResponsibleId.HasValue && String.IsNullOrEmpty(viewModel.Responsible))
                viewModel.Responsible = Users.GetById(viewModel.ResponsibleId.Value).Name;
            if (viewModel.RequiredServerRoleId.HasValue && String.IsNullOrEmpty(viewModel.RequiredServerRole))
                viewModel.RequiredServerRole = ServerRoles.GetById(viewModel.RequiredServerRoleId.Value).Name;
            if (viewModel.ActivationTemplateId.HasValue && viewModel.ActivationTemplate == null)
                viewModel.ActivationTemplate = ActivationTemplates.GetById(viewModel.ActivationTemplateId.Value).Name;
            if (viewModel.DeactivationTemplateId.HasValue && viewModel.DeactivationTemplate == null)
                viewModel.DeactivationTemplate = DeactivationTemplates.GetById(viewModel.DeactivationTemplateId.Value).Name;
        }

        [Inject]
        public IBag<DeploymentTemplate> DeploymentTemplates { private get; set; }

        private IEnumerable<DeploymentTemplate> EnabledDeploymentTemplates
        {
            get
            {
                return DeploymentTemplates.Where(x => x.Enabled);
            }
        }

        [Inject]
        public IBag<Release> Releases { private get; set; }

        private IEnumerable<Release> EnabledReleases
        {
            get
            {
                // Only planned or active releases can be chosen for a version; releases in any
                // other status are left out of the list.
                return Releases.Where(x => x.Status == ReleaseStatus.Planned || x.Status == ReleaseStatus.Active);
            }
        }

        [Inject]
        public IBag<Version> VersionsBag { private get; set; }

        protected Version GetVersion(int id)
        {
            return VersionsBag.GetById(id);
        }

        /// <summary>
        /// A component is never offered as its own dependency: for owner id 5 and enabled
        /// components 3, 5 and 7, the result is 3 and 7. Disabled components are also left out.
        /// </summary>
        private IEnumerable<Component> GetAvailableDependencies(int ownerComponentId)
        {
            return (from x in Entities
                    where x.Enabled && x.Id != ownerComponentId
                    select x);
        }

        protected virtual void PrepareViewModelForView(VersionViewModel viewModel)
        {
            viewModel.SetAvailableDeploymentTemplates(EnabledDeploymentTemplates);
            viewModel.SetAvailableReleases(EnabledReleases);
            viewModel.SetAvailableEnvironments(EnabledEnvironments);
            viewModel.SetAvailableDependencies(GetAvailableDependencies(viewModel.ComponentId));
            // The form posts back to the URL built from the current route values, so the same
            // action name handles both the GET and the POST.
            viewModel.PostUrl = Url.RouteUrl(Url.RequestContext.RouteData.Values);
            // As with components, the release and deployment template names are rebuilt from their
            // ids when the posted form lacks them.
            if (viewModel.ReleaseId.HasValue && String.IsNullOrEmpty(viewModel.Release))
                viewModel.Release = Releases.GetById(viewModel.ReleaseId.Value).Name;
            if (viewModel.DeploymentTemplateId.HasValue && String.IsNullOrEmpty(viewModel.DeploymentTemplate))
                viewModel.DeploymentTemplate = DeploymentTemplates.GetById(viewModel.DeploymentTemplateId.Value).Name;
        }

        protected virtual void PrepareViewModelForView(VersionViewModel viewModel, int originalId)
        {
            PrepareViewModelForView(viewModel);
            // Copy forms must carry the id of the version being copied. For originalId 12,
            // "?originalId=12" is added to the post URL so the POST overload of CreateVersionCopy
            // receives it.
            viewModel.PostUrl += String.Format("?originalId={0}", originalId);
        }
        #region Versions

        public virtual ViewResult Versions(int id)
        {
            // The Versions view takes the component entity itself as its model, not a view model.
            return View(GetModel(id));
        }

        public virtual ViewResult DetailsVersion(int id)
        {
            // An empty environment array is passed here, so the details view gets no environment
            // data.
            var viewModel = new VersionViewModel(GetVersion(id), new Domain.Operations.Environment[0]);
            return View(viewModel);
        }

        public virtual ViewResult CreateVersion(int id)
        {
            var component = GetModel(id);
            var viewModel = new VersionViewModel(component);
            PrepareViewModelForView(viewModel);
            return View(viewModel);
        }

        [HttpPost]
        public virtual ActionResult CreateVersion(VersionViewModel viewModel)
        {
            ActionResult result = null;
            // The id is forced to zero, so the posted form is handled as a new version whatever id
            // it carried.
            viewModel.Id = 0;
            // This runs before the validity check so the pick lists are present if the form has to
            // be shown again.
            PrepareViewModelForView(viewModel);
            if (!ModelState.IsValid)
            {
                result = View(viewModel);
            }
            else
            {
                try
                {
                    var component = Entities.GetById(viewModel.ComponentId);
                    // The component creates the version from the name and description; UpdateModel
                    // then copies the remaining posted fields onto it.
                    var version = component.CreateVersion(viewModel.Name, viewModel.Description);
                    viewModel.UpdateModel(version);
                    result = RedirectToAction("Versions", new { id = viewModel.ComponentId });
                }
                catch (DomainException exception)
                {
                    // On a domain rule failure the unit of work is cancelled, and the message is
                    // added as a model-wide error (empty key) for the re-rendered form.
                    CurrentUnitOfWork.Cancel();
                    ModelState.AddModelError("", exception.Message);
                    result = View(viewModel);
                }
            }
            // For Ajax calls, the redirect or view result is converted into a JSON payload built
            // by AjaxActionResult with the URL helper.
            if (Request.IsAjaxRequest())
                result = Json(AjaxActionResult.Create(result, Url));
            return result;
        }

        public virtual ViewResult CreateVersionCopy(int originalId)
        {
            var original = GetVersion(originalId);
            // The copy made here only fills the form, and the unit of work is cancelled
            // afterwards. The POST makes a fresh copy from the original when the form is
            // submitted.
            var viewModel = new VersionViewModel(original.CreateCopy(), new Domain.Operations.Environment[0]);
            PrepareViewModelForView(viewModel, originalId);
            CurrentUnitOfWork.Cancel();
            return View("CreateVersion", viewModel);
        }

        [HttpPost]
        public virtual ActionResult CreateVersionCopy(int originalId, VersionViewModel viewModel)
        {
            ActionResult result = null;
            viewModel.Id = 0;
            PrepareViewModelForView(viewModel, originalId);
            if (!ModelState.IsValid)
            {
                result = View("CreateVersion", viewModel);
            }
            else
            {
                try
                {
                    var original = GetVersion(originalId);
                    // A new copy of the original is made at submit time and then overwritten with
                    // the posted values.
                    var version = original.CreateCopy();
                    viewModel.UpdateModel(version);
                    result = RedirectToAction("Versions", new { id = viewModel.ComponentId });
                }
                catch (DomainException exception)
                {
                    CurrentUnitOfWork.Cancel();
                    ModelState.AddModelError("", exception.Message);
                    result = View("CreateVersion", viewModel);
                }
            }
            if (Request.IsAjaxRequest())
                result = Json(AjaxActionResult.Create(result, Url));
            return result;
        }

        public virtual ViewResult EditVersion(int id)
        {
            // Unlike the details and delete views, the edit form's view model receives the enabled
            // environments.
            var viewModel = new VersionViewModel(GetVersion(id), EnabledEnvironments.ToArray());
            PrepareViewModelForView(viewModel);
            return View(viewModel);
        }

        [HttpPost]
        public virtual ActionResult EditVersion(int id, VersionViewModel viewModel)
        {
            ActionResult result = null;
            PrepareViewModelForView(viewModel);
            if (!ModelState.IsValid)
            {
                result = View(viewModel);
            }
            else
            {
                try
                {
                    // The route id selects the version to change, while the posted ComponentId
                    // decides which Versions list the redirect goes to.
                    var version = GetVersion(id);
                    viewModel.UpdateModel(version);
                    result = RedirectToAction("Versions", new { id = viewModel.ComponentId });
                }
                catch (DomainException exception)
                {
                    CurrentUnitOfWork.Cancel();
                    ModelState.AddModelError("", exception.Message);
                    result = View(viewModel);
                }
            }
            if (Request.IsAjaxRequest())
                result = Json(AjaxActionResult.Create(result, Url));
            return result;
        }

        public virtual ViewResult DeleteVersion(int id)
        {
            var viewModel = new VersionViewModel(GetVersion(id), new Domain.Operations.Environment[0]);
            PrepareViewModelForView(viewModel);
            return View(viewModel);
        }

        [HttpPost]
        public virtual ActionResult DeleteVersion(int id, VersionViewModel viewModel)
        {
            // The version is fetched before the try so the error view can be rebuilt from it if
            // removal fails.
            var version = GetVersion(id);
            try
            {
                var component = version.Component;
                // Removal goes through the owning component. If it raises a DomainException, the
                // error is shown on a fresh view model built from the stored version, not the
                // posted one.
                component.RemoveVersion(version);
                return RedirectToAction("Versions", new { id = component.Id });
            }
            catch (DomainException exception)
            {
                ModelState.AddModelError("", exception.Message);
                viewModel = new VersionViewModel(version, new Domain.Operations.Environment[0]);
                PrepareViewModelForView(viewModel);
                return View(viewModel);
            }
        }
        #endregion
    }
}
