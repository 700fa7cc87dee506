/*
 * Records one parameter value in a version deployment log and accepts it only when the parameter's
 * template is an activation template.
 */
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Exceptions;

namespace RENTELIO.Domain.Audit
{
	public class ActivationParameterDeploymentLog : ParameterDeploymentLog, IActivationParameterDeploymentLog
	{
		#region Constructors
		
		protected ActivationParameterDeploymentLog()
        {
        }
		
		internal ActivationParameterDeploymentLog(IVersionDeploymentLog versionDeploymentLog, IParameterValue parameterValue)
			: base(versionDeploymentLog, parameterValue)
		{
			// The base constructor has already run by this point, so the value is serialized
			// before a wrong template kind causes the throw.
			if (!(parameterValue.Parameter.Template is IActivationTemplate))
				throw new InvalidParameterAssignmentTemplateException("Activation");
		}
		
		#endregion
	}
}
