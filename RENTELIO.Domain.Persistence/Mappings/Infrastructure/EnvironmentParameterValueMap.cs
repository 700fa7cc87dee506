using RENTELIO.Domain.Infrastructure;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class EnvironmentParameterValueMap : SubclassMap<EnvironmentParameterValue>
	{
		public EnvironmentParameterValueMap()
		{
			// Type "Environment" marks a value bound to a single environment.
			DiscriminatorValue("Environment");
			References(x => x.Environment).Class<Domain.Operations.Environment>().Nullable();
		}
	}
}
