namespace RENTELIO.Domain.Audit
{
	/// <summary>
	/// Marker type. VersionDeploymentLog filters its parameters on it to list the activation
	/// parameters.
	/// </summary>
	public interface IActivationParameterDeploymentLog : IParameterDeploymentLog
	{
	}
}
