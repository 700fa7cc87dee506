using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class PackageMap : EntityMap<Package>
	{
		public PackageMap()
		{
			References(x => x.Type).Class<PackageType>();
			References(x => x.Version).Class<Domain.Development.Version>();
			// Binary content with length set to int.MaxValue, so large packages are not capped.
			Map(x => x.Content).CustomSqlType("bytea").Length(int.MaxValue);
			Map(x => x.Comment).CustomSqlType("text");
		}
	}
}
