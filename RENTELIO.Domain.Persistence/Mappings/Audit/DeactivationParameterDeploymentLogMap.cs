/*
 * Stores DeactivationParameterDeploymentLog rows in its base class's table, marked "Deactivation"
 * in the discriminator column.
 */
using RENTELIO.Domain.Audit;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Audit
{
	public class DeactivationParameterDeploymentLogMap : SubclassMap<DeactivationParameterDeploymentLog>
	{
		public DeactivationParameterDeploymentLogMap()
		{
			DiscriminatorValue("Deactivation");
		}
	}
}
