/*
 * Service contract that accepts a location script for execution, with one operation each for
 * deactivation, deployment and activation, each taking its own script type.
 */
using System.ServiceModel;
using RENTELIO.Execution.Support.Scripting;

namespace RENTELIO.Execution.Support.Contracts
{
    [ServiceContract]
    public interface IAgentService
    {
        [OperationContract]
        void StartDeactivation(LocationDeactivationScript script);

        [OperationContract]
        void StartDeployment(LocationDeploymentScript script);

        [OperationContract]
        void StartActivation(LocationActivationScript script);
    }
}
