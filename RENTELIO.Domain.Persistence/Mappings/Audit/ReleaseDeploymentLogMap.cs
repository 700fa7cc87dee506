using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Persistence.Mappings.Audit
{
	public class ReleaseDeploymentLogMap : EntityMap<ReleaseDeploymentLog>
	{
		public ReleaseDeploymentLogMap()
		{
			// Unique, and every instance gets a fresh Guid in its constructor.
			Map(x => x.DeploymentUniqueIdentifier).Unique();
			Map(x => x.StartTimestamp);
			Map(x => x.EndTimestamp);
			Map(x => x.Status);
			Map(x => x.Details).CustomSqlType("text");
			References(x => x.Responsible).Class<User>();
			References(x => x.Release).Class<Release>();
			References(x => x.Environment).Class<Environment>();
			// The property is read-only, so the list is filled through the versions field.
			HasMany<VersionDeploymentLog>(x => x.Versions).Access.CamelCaseField();
		}
	}
}
