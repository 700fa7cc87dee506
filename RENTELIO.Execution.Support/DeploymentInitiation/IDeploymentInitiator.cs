/*
 * Deployment initiation that takes release, target environment and responsible user as ids or as
 * names; both overloads return a Guid.
 */
using System;

namespace RENTELIO.Execution.Support.DeploymentInitiation
{
    public interface IDeploymentInitiator
    {
        #region Operations

        Guid InitiateDeployment(int releaseId, int targetEnvironmentId, int responsibleId);
        Guid InitiateDeployment(string releaseName, string targetEnvironmentName, string responsibleUserName);

        #endregion
    }
}
