/*
 * Describes the deployment template chosen for a version and yields the deployment parameter
 * values for an environment.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IDeploymentDefinition : IDefinition
	{
		IVersion Version { get; }
		
		IDeploymentTemplate DeploymentTemplate { get; set; }

		IEnumerable<IParameterValue> GetDeploymentParameterValues(IEnvironment environment);
	}
}
