/*
 * User management, marked for the Manager role only, uses the base CRUD controller with a custom
 * step for building a new user.
 */
using System.Web.Mvc;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Users;
using RENTELIO.Web.Support;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Manager)]
    public class UserController : BaseCRUDController<IUser, User, UserViewModel>
    {
        /// <summary>
        /// A new user gets only a name, a user name and an email.
        /// </summary>
        protected override User CreateModel(UserViewModel viewModel)
        {
            return new User(viewModel.Name, viewModel.UserName, viewModel.Email);
        }
    }
}
