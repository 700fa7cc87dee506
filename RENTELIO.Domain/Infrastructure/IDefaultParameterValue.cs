namespace RENTELIO.Domain.Infrastructure
{
	/// <summary>
	/// Adds no members to IParameterValue; default values are told apart by type.
	/// </summary>
	public interface IDefaultParameterValue : IParameterValue
	{
	}
}
