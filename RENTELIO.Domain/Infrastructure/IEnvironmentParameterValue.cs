/*
 * A parameter value tied to one specific environment.
 */
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IEnvironmentParameterValue : IParameterValue
	{
		IEnvironment Environment { get; }
	}
}
