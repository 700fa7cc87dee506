/*
 * Declares an empty persistable model with only a public parameterless constructor.
 */
namespace RENTELIO.Domain.Infrastructure
{
    using NailsFramework.Persistence;

    public class DeploymentController : Model<DeploymentController>
    {
        public DeploymentController()
        {
            
        }

    }
}
