using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class PackageTypeMap : DescribedEntityMap<PackageType>
	{
		public PackageTypeMap()
		{
			Map(x => x.Enabled);
			// Named to match the Type_id column that Package's Type reference writes.
			HasMany<Package>(x => x.Packages).Access.CamelCaseField().KeyColumn("Type_id");
		}
	}
}
