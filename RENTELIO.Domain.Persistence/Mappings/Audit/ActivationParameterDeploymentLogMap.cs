/*
 * Stores ActivationParameterDeploymentLog rows in its base class's table, marked "Activation" in
 * the discriminator column.
 */
using RENTELIO.Domain.Audit;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Audit
{
	public class ActivationParameterDeploymentLogMap : SubclassMap<ActivationParameterDeploymentLog>
	{
		public ActivationParameterDeploymentLogMap()
		{
			DiscriminatorValue("Activation");
		}
	}
}
