/*
 * Form model for a release, holding its status, the responsible user as an id plus a display name,
 * and read-only version rows. It writes status and responsible back to the domain object.
 * SetAvailableUsers must be called before AvailableUsers is read or UpdateModel runs, since both
 * use that list.
 */
namespace RENTELIO.Web.Models.Development
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Web.Mvc;
    using RENTELIO.Domain;
    using RENTELIO.Domain.Development;
    using RENTELIO.Domain.Operations;
    using RENTELIO.Domain.Users;
    using System;
    using RENTELIO.Web.Models.Users;

    public class ReleaseViewModel : BaseDescribedViewModel<IRelease>
    {
        public ReleaseStatus Status { get; set; }

        [HiddenInput(DisplayValue = false)]
        [Required(ErrorMessage = "You must provide a Responsible")]
        public int? ResponsibleId { get; set; }
        public string Responsible { get; set; }

        public IEnumerable<VersionViewModel> Versions { get; set; }

        private IEnumerable<User> availableUsers;
        public void SetAvailableUsers(IEnumerable<User> availableUsers) { this.availableUsers = availableUsers; }
        /// <summary>
        /// ToList materialises the stored users; each enumeration of the result creates new
        /// UserViewModel objects.
        /// </summary>
        public IEnumerable<UserViewModel> AvailableUsers { get { return this.availableUsers.ToList().Select(x => new UserViewModel(x)); } }


        public ReleaseViewModel() { }

        public ReleaseViewModel(IRelease model)
            : base(model)
        {
            this.Status = model.Status;

            if(model.Responsible != null)
            {
                this.ResponsibleId = model.Responsible.Id;
                this.Responsible = model.Responsible.Name;
            }

            // Versions are shown without environments, hence the empty array.
            this.Versions = model.Versions.Select(x => new VersionViewModel(x, new IEnvironment[0]));
        }


        public override void UpdateModel(IRelease model)
        {
            base.UpdateModel(model);

            // Single throws unless exactly one available user has the posted id, so the
            // responsible must be among the users given to SetAvailableUsers.
            model.Responsible = this.availableUsers.Single(x => x.Id == ResponsibleId);
            this.UpdateStatus(model);
        }

        public void UpdateStatus(IRelease model)
        {
            // A transition runs only when the status changed; for example, Active to Released
            // calls SetReleased, while any other status value falls through the switch and leaves
            // the model as it is.
            if (model.Status != this.Status)
            {
                switch (this.Status)
                {
                    case ReleaseStatus.Active:
                        model.SetActive();
                        break;
                    case ReleaseStatus.Released:
                        model.SetReleased();
                        break;
                    case ReleaseStatus.Obsolete:
                        model.SetObsolete();
                        break;
                }
            }
        }
    }
}
