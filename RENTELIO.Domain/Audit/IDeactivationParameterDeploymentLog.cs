namespace RENTELIO.Domain.Audit
{
	/// <summary>
	/// Marker type. VersionDeploymentLog filters its parameters on it to list the deactivation
	/// parameters.
	/// </summary>
	public interface IDeactivationParameterDeploymentLog : IParameterDeploymentLog
	{
	}
}
