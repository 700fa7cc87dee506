/*
 * Service contract, under its own XML namespace, for reporting a finished deactivation, deployment
 * or activation. Each call carries the deployment Guid and location id that the location scripts
 * hold, plus a details text and an error flag.
 */
using System;
using System.ServiceModel;

namespace RENTELIO.Execution.Support.Contracts
{
    [ServiceContract(Namespace = "http://rentelio.org/Controller")]
    public interface IControllerService
    {
        [OperationContract]
        void NotifyDeactivationCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error);

        [OperationContract]
        void NotifyDeploymentCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error);

        [OperationContract]
        void NotifyActivationCompleted(Guid deploymentUniqueIdentifier, int locationId, string details, bool error);
    }
}
