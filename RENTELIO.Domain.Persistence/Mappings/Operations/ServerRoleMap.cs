using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Persistence.Mappings.Operations
{
	public class ServerRoleMap : DescribedEntityMap<ServerRole>
	{
		public ServerRoleMap()
		{
			Map(x => x.Enabled);
			HasMany<ServerAssignment>(x => x.Assignments).Access.CamelCaseField();
			// The key must match Component's RequiredServerRole column. Components are not saved
			// along with the role.
			HasMany<Component>(x => x.Components).Access.CamelCaseField().KeyColumn("RequiredServerRole_id").Cascade.None();
		}
	}
}
