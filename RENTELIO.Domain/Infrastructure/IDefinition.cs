/*
 * Describes an entity holding parameter values at two levels: one default per parameter, and
 * values per parameter and environment pair. It looks up either kind, adds an environment value
 * for a pair, and removes one either by pair or by instance.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IDefinition : IEntity
	{
		IEnumerable<IDefaultParameterValue> DefaultParameterValues { get; }

		IEnumerable<IEnvironmentParameterValue> EnvironmentParameterValues { get; }
	
		IDefaultParameterValue GetDefaultParameterValue(IParameter parameter);
	
		IEnvironmentParameterValue GetEnvironmentParameterValue(IParameter parameter, IEnvironment environment);
	
		IEnvironmentParameterValue AddEnvironmentParameterValue(IParameter parameter, IEnvironment environment);

		void RemoveEnvironmentParameterValue(IParameter parameter, IEnvironment environment);
		
		void RemoveEnvironmentParameterValue(IEnvironmentParameterValue parameterValue);
	}
}
