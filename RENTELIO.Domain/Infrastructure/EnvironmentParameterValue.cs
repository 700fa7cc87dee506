/*
 * Extends a parameter value with the environment it applies to, set once by the internal
 * constructor on top of the definition and parameter the base class stores.
 */
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Infrastructure
{
	public class EnvironmentParameterValue : ParameterValue, IEnvironmentParameterValue
	{
		protected EnvironmentParameterValue()
		{
		}

		public virtual IEnvironment Environment { get; private set; }		
		
		internal EnvironmentParameterValue(IDefinition definition, IParameter parameter, IEnvironment environment) : base(definition, parameter)
		{
			this.Environment = environment;
		}
	}
}
