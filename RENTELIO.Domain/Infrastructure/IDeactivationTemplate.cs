namespace RENTELIO.Domain.Infrastructure
{
	/// <summary>
	/// Adds no members; it lets deactivation templates be told apart by type.
	/// </summary>
	public interface IDeactivationTemplate : ITemplate
	{
	}
}
