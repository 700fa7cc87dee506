/*
 * Carries a deployment agent's name, address and enabled flag between the domain object and forms,
 * copying them out in the model constructor and back in UpdateModel after the base update.
 */
using System.ComponentModel.DataAnnotations;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Web.Models.Infrastructure
{
    public class DeploymentAgentViewModel : BaseNamedViewModel<IDeploymentAgent>
    {
        [Required(ErrorMessage = "An Address must be provided")]
        public string Address { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Left empty for the model binder, which needs a parameterless constructor.
        /// </summary>
        public DeploymentAgentViewModel()
        {
        }

        public DeploymentAgentViewModel(IDeploymentAgent model)
            : base(model)
        {
            Name = model.Name;
            Address = model.Address;
            Enabled = model.Enabled;
        }

        public override void UpdateModel(IDeploymentAgent model)
        {
            base.UpdateModel(model);
            model.Name = this.Name;
            model.Address = this.Address;
            model.Enabled = this.Enabled;
        }
    }
}
