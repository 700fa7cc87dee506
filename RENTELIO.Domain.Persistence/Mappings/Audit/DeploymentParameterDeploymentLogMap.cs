/*
 * Stores DeploymentParameterDeploymentLog rows in its base class's table, marked "Deployment" in
 * the discriminator column.
 */
using RENTELIO.Domain.Audit;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Audit
{
	public class DeploymentParameterDeploymentLogMap : SubclassMap<DeploymentParameterDeploymentLog>
	{
		public DeploymentParameterDeploymentLogMap()
		{
			DiscriminatorValue("Deployment");
		}
	}
}
