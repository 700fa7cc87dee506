using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Persistence.Mappings.Development
{
	public class VersionMap : DescribedEntityMap<Version>
	{
		public const string DependenciesMapTable = "VersionComponentDependencies";
	}
}
