using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class DeploymentAgentMap : NamedEntityMap<DeploymentAgent>
	{
		public DeploymentAgentMap()
		{
			Map(x => x.Enabled);
			Map(x => x.Address);
			// Locations are not saved along with the agent; each must be saved by itself.
			HasMany<Location>(x => x.Locations).Access.CamelCaseField().Cascade.None();
		}
	}
}
