namespace RENTELIO.Domain.Infrastructure
{
	/// <summary>
	/// Adds no members; it lets deployment templates be told apart by type.
	/// </summary>
	public interface IDeploymentTemplate : ITemplate
	{
	}
}
