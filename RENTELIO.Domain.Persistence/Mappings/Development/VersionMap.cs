/*
 * Maps Version. A Version must reference a Component but may lack a Release or an active Package.
 * It holds its Packages and DependsOn components through camel-case backing fields.
 */
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Persistence.Mappings.Development
{
	public class VersionMap : DescribedEntityMap<Version>
	{
		public const string DependenciesMapTable = "VersionComponentDependencies";

		public VersionMap()
		{
			References(x => x.Component).Class<Component>();
			References(x => x.Release).Class<Release>().Nullable();
			References(x => x.ActivePackage).Class<Domain.Infrastructure.Package>().Nullable();
			// The DeploymentDefinition side keys back through its Version property, and all
			// operations cascade to it.
			HasOne(x => x.DeploymentDefinition).Class<Domain.Infrastructure.DeploymentDefinition>().PropertyRef("Version").Cascade.All();
			HasMany<Domain.Infrastructure.Package>(x => x.Packages).Access.CamelCaseField();
			// Dependencies live in a join table keyed by Version_id and Component_id.
			HasManyToMany<Component>(x => x.DependsOn).Access.CamelCaseField().Table(DependenciesMapTable)
				.ParentKeyColumn("Version_id").ChildKeyColumn("Component_id");
		}
	}
}
