/*
 * Describes the log of one version inside a release deployment. It records the deployment,
 * activation and deactivation templates used and the parameter logs kept for each; the link to the
 * parent release log is settable.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Audit
{
	public interface IVersionDeploymentLog : IEntity
	{
		IReleaseDeploymentLog ReleaseDeploymentLog { get; set; }

		IVersion Version { get; }

		IDeploymentTemplate DeploymentTemplate { get; }

		IEnumerable<IDeploymentParameterDeploymentLog> DeploymentParameters { get; }
		
		IActivationTemplate ActivationTemplate { get; }

		IEnumerable<IActivationParameterDeploymentLog> ActivationParameters { get; }

		IDeactivationTemplate DeactivationTemplate { get; }

		IEnumerable<IDeactivationParameterDeploymentLog> DeactivationParameters { get; }
	}
}
