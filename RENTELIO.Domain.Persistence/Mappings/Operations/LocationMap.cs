using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Persistence.Mappings.Operations
{
	public class LocationMap : DescribedEntityMap<Location>
	{
		public LocationMap()
		{
			References(x => x.DeploymentAgent).Class<DeploymentAgent>().Nullable();
			// Servers are not saved along with the location; each must be saved by itself.
			HasMany<Server>(x => x.Servers).Access.CamelCaseField().Cascade.None();
		}
	}
}
