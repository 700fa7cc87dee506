/*
 * Describes a component's activation and deactivation templates. For a given environment, it
 * returns the parameter values each template uses, drawn from the definition's default and
 * environment values.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Infrastructure
{
	public interface IActivationDeactivationDefinition : IDefinition
	{
		IComponent Component { get; }

		IActivationTemplate ActivationTemplate { get; set; }
		
		IDeactivationTemplate DeactivationTemplate { get; set; }

		IEnumerable<IParameterValue> GetActivationParameterValues(IEnvironment environment);
		
		IEnumerable<IParameterValue> GetDeactivationParameterValues(IEnvironment environment);
	}
}
