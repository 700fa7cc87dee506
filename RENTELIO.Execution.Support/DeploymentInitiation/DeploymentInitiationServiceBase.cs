/*
 * Base for services that need a deployment initiator; the constructor resolves it from the Nails
 * object factory.
 */
using NailsFramework;

namespace RENTELIO.Execution.Support.DeploymentInitiation
{
    public abstract class DeploymentInitiationServiceBase
    {
        protected IDeploymentInitiator DeploymentInitiator { get; private set; }

        protected DeploymentInitiationServiceBase()
        {
            // Resolved once for each instance, at construction, so the factory must already be set
            // up to supply an IDeploymentInitiator.
            DeploymentInitiator = Nails.ObjectFactory.GetObject<IDeploymentInitiator>();
        }
    }
}
