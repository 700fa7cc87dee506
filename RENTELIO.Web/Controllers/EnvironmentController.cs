/*
 * Serves the CRUD pages for environments on top of the shared Ajax-enabled CRUD controller.
 * Injected bags of users, server roles and servers supply the enabled entries for the view model's
 * pick lists. The responsible user sets a new environment's owner and also gives the form its
 * display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Operations;
using NailsFramework.IoC;
using NailsFramework.Persistence;
using RENTELIO.Web.Support;


namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.EnvironmentManager, UserRole.Operator)]
    public class EnvironmentController : AjaxEnabledBaseCRUDController<IEnvironment, Domain.Operations.Environment, EnvironmentViewModel>
    {
        [Inject]
        public IBag<User> Users { private get; set; }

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
        public IBag<Server> Servers { private get; set; }

        private IEnumerable<Server> EnabledServers
        {
            get
            {
                return Servers.Where(x => x.Enabled);
            }
        }

        protected override Domain.Operations.Environment CreateModel(EnvironmentViewModel viewModel)
        {
            // A responsible user is required: ResponsibleId.Value throws InvalidOperationException
            // when the posted form has none.
            return new Domain.Operations.Environment(viewModel.Name, viewModel.Description,
                                         Users.GetById(viewModel.ResponsibleId.Value));
        }

        protected override void PrepareViewModelForView(EnvironmentViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);
            // Only the responsible user's name is rebuilt from its id when the posted form lacks
            // it, while the three pick lists are refreshed on every call.
            if (viewModel.ResponsibleId.HasValue && String.IsNullOrEmpty(viewModel.Responsible))
                viewModel.Responsible = Users.GetById(viewModel.ResponsibleId.Value).Name;
            viewModel.SetAvailableUsers(EnabledUsers);
            viewModel.SetAvailableServers(EnabledServers);
            viewModel.SetAvailableServerRoles(EnabledServerRoles);
        }
    }
}
