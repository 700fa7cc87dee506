using RENTELIO.Domain.Development;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Persistence.Mappings.Development
{
	public class ReleaseMap : DescribedEntityMap<Release>
	{
		public ReleaseMap()
		{
			Map(x => x.Status);
			References(x => x.Responsible).Class<User>().Nullable();
			// Saving a release never saves its versions; each version must be saved on its own.
			HasMany<Version>(x => x.Versions).Access.CamelCaseField().Cascade.None();
		}
	}
}
