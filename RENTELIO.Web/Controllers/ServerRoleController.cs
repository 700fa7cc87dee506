/*
 * CRUD pages for server roles, for administrators and operators, built on the AJAX base
 * controller. A new role is created from just its name and description, and every form is given
 * the enabled servers and enabled environments as its choices.
 */
using System.Linq;

namespace RENTELIO.Web.Controllers
{
    using System.Collections.Generic;
    using RENTELIO.Domain.Operations;
    using RENTELIO.Web.Models.Operations;
    using NailsFramework.IoC;
    using NailsFramework.Persistence;
    using RENTELIO.Web.Support;
    using RENTELIO.Domain.Users;

    [RENTELIOAuthorize(UserRole.Administrator, UserRole.Operator)]
    public class ServerRoleController : AjaxEnabledBaseCRUDController<IServerRole, ServerRole, ServerRoleViewModel>
    {
        [Inject]
        public IBag<Environment> Environments { private get; set; }
        private IEnumerable<Environment> EnabledEnvironments { get { return Environments.Where(x => x.Enabled); } }

        [Inject]
        public IBag<Server> Servers { private get; set; }
        private IEnumerable<Server> EnabledServers { get { return Servers.Where(x => x.Enabled); } }
        

        protected override ServerRole CreateModel(ServerRoleViewModel viewModel)
        {
            return new ServerRole(viewModel.Name, viewModel.Description);
        }

        protected override void PrepareViewModelForView(ServerRoleViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);

            // This runs on both render and post, because the base controller calls it before
            // validating, so a redisplayed form keeps its lists.
            viewModel.SetAvailableServers(this.EnabledServers);
            viewModel.SetAvailableEnvironments(this.EnabledEnvironments);            
        }
    }
}
