/*
 * Records one parameter's name and value under the version deployment log it belongs to.
 */
namespace RENTELIO.Domain.Audit
{
	public interface IParameterDeploymentLog : IEntity
	{
		string ParameterName { get; }
		
		string ParameterValue { get; }

		IVersionDeploymentLog VersionDeploymentLog { get; }		
	}
}
