using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Persistence.Mappings.Development
{
	public class ComponentMap : DescribedEntityMap<Component>
	{
		public ComponentMap()
		{
			Map(x => x.Enabled);
			References(x => x.Responsible).Class<User>().Nullable();
			References(x => x.RequiredServerRole).Class<ServerRole>().Nullable();
			// One-to-one through the definition's Component column. Cascade.All saves and deletes
			// the definition along with its component.
			HasOne(x => x.ActivationDeactivationDefinition).Class<ActivationDeactivationDefinition>().PropertyRef("Component").Cascade.All();
			HasMany<Version>(x => x.Versions).Access.CamelCaseField();
			// Inverse side of VersionMap.DependsOn, sharing its join table. Rows are written from
			// the Version side only, so a change made only to Dependants is not saved.
			HasManyToMany<Version>(x => x.Dependants).Access.CamelCaseField().Table(VersionMap.DependenciesMapTable)
				.ParentKeyColumn("Component_id").ChildKeyColumn("Version_id").Inverse();
		}
	}
}
