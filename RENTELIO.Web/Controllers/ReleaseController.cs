/*
 * CRUD pages for releases, limited to operators and release managers, plus POST actions that move
 * a release between statuses. Choices for the responsible user come only from enabled users.
 */
using System.Linq;
using System;

namespace RENTELIO.Web.Controllers
{
    using System.Collections.Generic;
    using System.Web.Mvc;
    using RENTELIO.Domain.Development;
    using RENTELIO.Domain.Users;
    using RENTELIO.Web.Models.Development;
    using NailsFramework.IoC;
    using NailsFramework.Persistence;
    using RENTELIO.Web.Support;

    [RENTELIOAuthorize(UserRole.Operator, UserRole.ReleaseManager)]
    public class ReleaseController : BaseCRUDController<IRelease, Release, ReleaseViewModel>
    {
        [Inject]
        public IBag<User> Users { private get; set; }
        public IEnumerable<User> EnabledUsers { get { return Users.Where(x => x.Enabled); } }

        protected override Release CreateModel(ReleaseViewModel viewModel)
        {
            // Name, description and the user found by the posted responsible id go to the
            // constructor; the base Create then applies the rest through UpdateModel.
            return new Release(viewModel.Name, viewModel.Description, this.Users.GetById(viewModel.ResponsibleId));
        }

        protected override void PrepareViewModelForView(ReleaseViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);

            viewModel.SetAvailableUsers(this.EnabledUsers);
            // The id travels in a hidden input but the name does not, so after a failed post the
            // name is looked up again for display.
            if(viewModel.ResponsibleId != null && string.IsNullOrEmpty(viewModel.Responsible))
            {
                viewModel.Responsible = Users.GetById(viewModel.ResponsibleId.Value).Name;
            }
        }

        [HttpPost]
        public RedirectToRouteResult SetActive(int id)
        {
            var release = Entities.GetById(id);
            // Each of these three actions loads the release, calls its domain transition and
            // redirects to the list.
            release.SetActive();

            return this.RedirectToAction("Index");
        }


        [HttpPost]
        public RedirectToRouteResult SetObsolete(int id)
        {
            var release = Entities.GetById(id);
            release.SetObsolete();

            return this.RedirectToAction("Index");
        }


        [HttpPost]
        public RedirectToRouteResult SetReleased(int id)
        {
            var release = Entities.GetById(id);
            release.SetReleased();

            return this.RedirectToAction("Index");
        }
    }    
}
