namespace RENTELIO.Domain.Audit
{
	/// <summary>
	/// Marker type. VersionDeploymentLog filters its parameters on it to list the deployment
	/// parameters.
	/// </summary>
	public interface IDeploymentParameterDeploymentLog : IParameterDeploymentLog
	{
	}
}
