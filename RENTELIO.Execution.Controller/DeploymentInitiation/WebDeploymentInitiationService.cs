/*
 * Exposes two WCF operations that start a deployment, one identified by numeric ids and one by
 * names. Each passes its arguments unchanged to DeploymentInitiator.InitiateDeployment and returns
 * the Guid that call yields.
 */
using System;

using System.ServiceModel;

using RENTELIO.Execution.Support.DeploymentInitiation;

namespace RENTELIO.Execution.Controller.DeploymentInitiation
{
	[ServiceContract(Namespace = "http://rentelio.org/DeploymentInitiation/Web")]
	public sealed class WebDeploymentInitiationService : DeploymentInitiationServiceBase
	{
		[OperationContract]
		public Guid InitiateDeploymentByIds(int releaseId, int targetEnvironmentId, int responsibleId)
		{
			return DeploymentInitiator.InitiateDeployment(releaseId, targetEnvironmentId, responsibleId);
		}

		[OperationContract]
		public Guid InitiateDeploymentByNames(string releaseName, string targetEnvironmentName, string responsibleUserName)
		{
			return DeploymentInitiator.InitiateDeployment(releaseName, targetEnvironmentName, responsibleUserName);
		}
	}
}
