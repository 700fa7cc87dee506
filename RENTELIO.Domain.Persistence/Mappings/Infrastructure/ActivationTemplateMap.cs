/*
 * Stores ActivationTemplate rows in its base class's table, marked "Activation" in the
 * discriminator column.
 */
using RENTELIO.Domain.Infrastructure;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class ActivationTemplateMap : SubclassMap<ActivationTemplate>
	{
		public ActivationTemplateMap()
		{
			DiscriminatorValue("Activation");
		}
	}
}
