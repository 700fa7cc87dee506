using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class DeploymentDefinitionMap : FluentNHibernate.Mapping.SubclassMap<DeploymentDefinition>
	{
		public DeploymentDefinitionMap()
		{
			// Rows with Type "Deployment" load as this class. Its Version column is the key that
			// VersionMap's one-to-one points at.
			DiscriminatorValue("Deployment");
			References(x => x.Version).Class<Version>().Nullable();
			References(x => x.DeploymentTemplate).Class<DeploymentTemplate>().Access.CamelCaseField().Nullable();
		}
	}
}
