/*
 * Records one parameter value in a version deployment log and accepts it only when the parameter's
 * template is a deactivation template.
 */
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Exceptions;

namespace RENTELIO.Domain.Audit
{
	public class DeactivationParameterDeploymentLog : ParameterDeploymentLog, IDeactivationParameterDeploymentLog
	{
		#region Constructors
		
		protected DeactivationParameterDeploymentLog()
        {
        }
		
		internal DeactivationParameterDeploymentLog(IVersionDeploymentLog versionDeploymentLog, IParameterValue parameterValue)
			: base(versionDeploymentLog, parameterValue)
		{
			// The base constructor has already stored the name and the serialized value by the
			// time a wrong template kind throws here.
			if (!(parameterValue.Parameter.Template is IDeactivationTemplate))
				throw new InvalidParameterAssignmentTemplateException("Deactivation");
		}
		
		#endregion
	}
}
