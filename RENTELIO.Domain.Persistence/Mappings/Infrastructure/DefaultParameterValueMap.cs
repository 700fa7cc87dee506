/*
 * Stores DefaultParameterValue rows in its base class's table, marked "Default" in the
 * discriminator column.
 */
using RENTELIO.Domain.Infrastructure;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class DefaultParameterValueMap : SubclassMap<DefaultParameterValue>
	{
		public DefaultParameterValueMap()
		{
			DiscriminatorValue("Default");
		}
	}
}
