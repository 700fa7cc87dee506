using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Persistence.Mappings.Operations
{
	public class ServerMap : NamedEntityMap<Server>
	{
		public ServerMap()
		{
			Map(x => x.Address);
			Map(x => x.Enabled);
			// Nullable, so a server may exist without a location.
			References(x => x.Location).Class<Location>().Nullable();
			HasMany<ServerAssignment>(x => x.Assignments).Access.CamelCaseField();
		}
	}
}
