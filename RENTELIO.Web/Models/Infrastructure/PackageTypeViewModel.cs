/*
 * Package type form model that adds the Enabled flag to the base described view model and carries
 * it both ways between model and form.
 */
using System.Web.Mvc;
using RENTELIO.Domain;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Web.Models.Infrastructure
{
    public class PackageTypeViewModel : BaseDescribedViewModel<IPackageType>
    {
        public bool Enabled
        {
            get; set;
        }

        public PackageTypeViewModel()
        {
            //Default constructor.
        }

        /// <summary>
        /// The base constructor handles the shared fields, and then Enabled is copied from the
        /// entity.
        /// </summary>
        public PackageTypeViewModel(IPackageType packageType)
        :base(packageType)
        {
            Enabled = packageType.Enabled;
        }

        /// <summary>
        /// The base update runs first, then Enabled is written back to the entity.
        /// </summary>
        public override void UpdateModel(IPackageType model)
        {
            base.UpdateModel(model);
            model.Enabled = this.Enabled;
        }
    }
}
