using RENTELIO.Domain.Infrastructure;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class DeploymentTemplateMap : SubclassMap<DeploymentTemplate>
	{
		public DeploymentTemplateMap()
		{
			// Discriminator text for this template type; must stay distinct from Activation and
			// Deactivation.
			DiscriminatorValue("Deployment");
		}
	}
}
