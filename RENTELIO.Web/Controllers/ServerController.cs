/*
 * CRUD pages for servers, for operators and architects, with AJAX-aware POSTs inherited from the
 * AJAX base controller. Before any render or save the view model receives all locations plus only
 * the enabled environments and server roles. It uses these both to fill its dropdowns and to
 * resolve ids when updating the server.
 */
namespace RENTELIO.Web.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;

    using RENTELIO.Domain.Operations;
    using RENTELIO.Web.Models.Operations;
    using NailsFramework.IoC;
    using NailsFramework.Persistence;
    using RENTELIO.Web.Support;
    using RENTELIO.Domain.Users;


    [RENTELIOAuthorize(UserRole.Operator, UserRole.Architect)]
    public class ServerController : AjaxEnabledBaseCRUDController<IServer, Server, ServerViewModel>
    {
        [Inject]
        public IBag<Location> Locations { private get; set; }

        [Inject]
        public IBag<ServerRole> ServerRoles { private get; set; }
        private IEnumerable<ServerRole> EnabledServerRoles { get { return ServerRoles.Where(x => x.Enabled); } }

        [Inject]
        public IBag<Environment> Environments { private get; set; }
        private IEnumerable<Environment> EnabledEnvironments { get { return Environments.Where(x => x.Enabled); } }

        protected override Server CreateModel(ServerViewModel viewModel)
        {
            // The Server constructor takes name, address and the location found by the posted id;
            // assignments are applied afterwards by UpdateModel.
            return new Server(viewModel.Name, viewModel.Address, this.Locations.GetById(viewModel.LocationId));
        }

        protected override void PrepareViewModelForView(ServerViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);

            viewModel.SetAvailableLocations(this.Locations);
            viewModel.SetAvailableEnvironments(this.EnabledEnvironments);
            viewModel.SetAvailableServerRoles(this.EnabledServerRoles);

            // Only the location id is posted back, so its name is fetched again to redisplay the
            // form.
            if (viewModel.LocationId != null && string.IsNullOrEmpty(viewModel.Location))
            {
                viewModel.Location = this.Locations.GetById(viewModel.LocationId.Value).Name;
            }
        }
    }    
}
