/*
 * Admin screens for deployment agents, marked for Administrator and Manager roles, reuse the
 * shared base CRUD controller; only creating a new agent entity is customized here.
 */
using System.Web.Mvc;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Infrastructure;
using RENTELIO.Web.Support;
using NailsFramework.Persistence;

namespace RENTELIO.Web.Controllers
{
    [RENTELIOAuthorize(UserRole.Administrator, UserRole.Manager)]
    public class DeploymentAgentController : BaseCRUDController<IDeploymentAgent, DeploymentAgent, DeploymentAgentViewModel>
    {
        /// <summary>
        /// Builds the new agent from only the posted name and address; other view model fields are
        /// not passed to the constructor.
        /// </summary>
        protected override DeploymentAgent CreateModel(DeploymentAgentViewModel viewModel)
        {
            return new DeploymentAgent(viewModel.Name, viewModel.Address);
        }
    }
}
