/*
 * Handles location CRUD through the shared base controller and adds the deployment-agent choice.
 * New locations get the agent picked by id, and forms list only enabled agents while still naming
 * the stored agent.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Operations;
using RENTELIO.Web.Support;
using NailsFramework.IoC;
using NailsFramework.Persistence;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Operator, UserRole.Administrator)]
    public class LocationController : BaseCRUDController<ILocation, Location, LocationViewModel>
    {

        /// <summary>
        /// Filled by the container; the private getter keeps it readable only inside this
        /// controller.
        /// </summary>
        [Inject]
        public virtual IBag<DeploymentAgent> DeploymentAgents
        {
            private get;
            set;
        }

        protected virtual IEnumerable<DeploymentAgent> EnabledDeploymentAgents
        {
           get { return DeploymentAgents.Where(x => x.Enabled); }
        }

        protected override Location CreateModel(LocationViewModel viewModel)
        {
            return new Location(viewModel.Name, viewModel.Description, DeploymentAgents.GetById(viewModel.DeploymentAgentId));
        }

        protected override void PrepareViewModelForView(LocationViewModel viewModel)
        {
            base.PrepareViewModelForView(viewModel);
            viewModel.SetDeploymentAgents(EnabledDeploymentAgents);
            // The name lookup searches all agents, not just enabled ones, so a location tied to a
            // since-disabled agent still shows its name; a name already present is left alone.
            if (viewModel.DeploymentAgentId != null && viewModel.DeploymentAgent == null)
            {
                viewModel.DeploymentAgent = DeploymentAgents.GetById(viewModel.DeploymentAgentId.Value).Name;
            }
        }
    }
}
