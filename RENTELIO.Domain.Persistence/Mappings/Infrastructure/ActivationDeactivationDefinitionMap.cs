using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	/// <summary>
	/// Stored in the Definition table, and picked out by the value "ActivationDeactivation" in the
	/// Type column.
	/// </summary>
	public class ActivationDeactivationDefinitionMap : FluentNHibernate.Mapping.SubclassMap<ActivationDeactivationDefinition>
	{
		public ActivationDeactivationDefinitionMap()
		{
			DiscriminatorValue("ActivationDeactivation");
			References(x => x.Component).Class<Component>().Nullable();
			// Both templates are read and written through their camel-case backing fields, not
			// through the properties.
			References(x => x.ActivationTemplate).Class<ActivationTemplate>().Access.CamelCaseField().Nullable();
			References(x => x.DeactivationTemplate).Class<DeactivationTemplate>().Access.CamelCaseField().Nullable();
		}
	}
}
