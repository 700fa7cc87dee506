/*
 * Form model for a location and its deployment agent, which it maps to a name and id for display
 * and back to an entity on update. SetDeploymentAgents must be called before UpdateModel or
 * AvailableDeploymentAgents is used, since both read the list it stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Web.Models.Infrastructure;

namespace RENTELIO.Web.Models.Operations
{
    public class LocationViewModel : BaseDescribedViewModel<ILocation>
    {
        [Display(Name="Deployment Agent")]
        public String DeploymentAgent { get; set; }

        /// <summary>
        /// This is marked required, and UpdateModel reads DeploymentAgentId.Value, which throws if
        /// the id is null.
        /// </summary>
        [Required(ErrorMessage = "You must provide a Deployment Agent")]
        public int? DeploymentAgentId { get; set; }

        private IEnumerable<DeploymentAgent> deploymentAgents;

        public LocationViewModel()
        {
        }

        public LocationViewModel(ILocation model)
            : base(model)
        {
            if (model.DeploymentAgent != null)
            {
                DeploymentAgent = model.DeploymentAgent.Name;
                DeploymentAgentId = model.DeploymentAgent.Id;
            }
        }

        public override void UpdateModel(ILocation model)
        {
            base.UpdateModel(model);
            // Single throws unless exactly one agent in the stored list has the chosen id.
            model.DeploymentAgent = deploymentAgents.Single(x => x.Id == DeploymentAgentId.Value);
        }

        public void SetDeploymentAgents(IEnumerable<DeploymentAgent> deploymentAgents)
        {
            this.deploymentAgents = deploymentAgents;
        }

        public IEnumerable<DeploymentAgentViewModel> AvailableDeploymentAgents
        {
            get
            {
                // ToList runs the stored query once, and then each agent is wrapped in its own
                // view model.
                return deploymentAgents.ToList().Select(x => new DeploymentAgentViewModel(x));
            }
        }
    }
}
