/*
 * Stores DeactivationTemplate rows in its base class's table, marked "Deactivation" in the
 * discriminator column.
 */
using RENTELIO.Domain.Infrastructure;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class DeactivationTemplateMap : SubclassMap<DeactivationTemplate>
	{
		public DeactivationTemplateMap()
		{
			DiscriminatorValue("Deactivation");
		}
	}
}
