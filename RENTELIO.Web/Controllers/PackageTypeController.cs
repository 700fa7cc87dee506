/*
 * Admin screens for package types, marked for Administrator and Manager roles, reuse the base CRUD
 * controller and customize only how a new type is built.
 */
using System.Web.Mvc;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Infrastructure;
using RENTELIO.Web.Support;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Administrator, UserRole.Manager)]
    public class PackageTypeController : BaseCRUDController<IPackageType, PackageType, PackageTypeViewModel>
    {
        /// <summary>
        /// Only the name and description reach the constructor; Enabled is not passed here.
        /// </summary>
        protected override PackageType CreateModel(PackageTypeViewModel viewModel)
        {
            return new PackageType(viewModel.Name, viewModel.Description);
        }
    }
}
