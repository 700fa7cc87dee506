namespace RENTELIO.Domain.Infrastructure
{
	/// <summary>
	/// Adds no members; it lets activation templates be told apart by type.
	/// </summary>
	public interface IActivationTemplate : ITemplate
	{
	}
}
