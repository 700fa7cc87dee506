/*
 * Records one parameter value in a version deployment log and accepts it only when the parameter's
 * template is a deployment template.
 */
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Exceptions;

namespace RENTELIO.Domain.Audit
{
	public class DeploymentParameterDeploymentLog : ParameterDeploymentLog, IDeploymentParameterDeploymentLog
	{
		#region Constructors
		
		protected DeploymentParameterDeploymentLog()
        {
        }
        
        internal DeploymentParameterDeploymentLog(IVersionDeploymentLog versionDeploymentLog, IParameterValue parameterValue)
        	: base(versionDeploymentLog, parameterValue)
        {
        	// The check runs after the base constructor, so serialization of the value happens
        	// even for a parameter that is then refused.
        	if (!(parameterValue.Parameter.Template is IDeploymentTemplate))
				throw new InvalidParameterAssignmentTemplateException("Deployment");
        }
		#endregion
	}
}
