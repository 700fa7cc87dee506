using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Persistence.Mappings.Operations
{
	/// <summary>
	/// Assignments and active versions are filled through their backing fields, because both
	/// properties are read-only.
	/// </summary>
	public class EnvironmentMap : DescribedEntityMap<Environment>
	{
		public EnvironmentMap()
		{
			Map(x => x.Enabled);
			Map(x => x.IsProduction);
			References(x => x.Responsible).Class<User>().Nullable();
			HasMany<ServerAssignment>(x => x.Assignments).Access.CamelCaseField();
			HasMany<ActiveVersion>(x => x.ActiveVersions).Access.CamelCaseField();
		}
	}
}
