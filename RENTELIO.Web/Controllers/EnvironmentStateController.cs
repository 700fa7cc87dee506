/*
 * Read-only environment-state pages for the four listed roles. The index lists only environments
 * whose Enabled flag is set, while the details page looks an environment up by id with no such
 * filter, so a disabled one can still be opened directly.
 */
using System.Linq;

namespace RENTELIO.Web.Controllers
{
    using System.Collections.Generic;
    using System.Web.Mvc;
    using RENTELIO.Domain.Operations;
    using NailsFramework.IoC;
    using NailsFramework.Persistence;
    using NailsFramework.UserInterface;
    using RENTELIO.Web.Support;
    using RENTELIO.Domain.Users;    

    [RENTELIOAuthorize(UserRole.Administrator, UserRole.Operator, UserRole.Developer, UserRole.ReleaseManager)]
    public class EnvironmentStateController : NailsController
    {
        [Inject]
        public IBag<Environment> Environments { private get; set; }

        public IEnumerable<Environment> EnabledEnvironments { get { return Environments.Where(x => x.Enabled); } }

        public ViewResult Index()
        {
            return View(EnabledEnvironments);
        }

        public ViewResult EnvironmentStateDetails(int id)
        {
            return View(Environments.GetById(id));
        }
    }
}
