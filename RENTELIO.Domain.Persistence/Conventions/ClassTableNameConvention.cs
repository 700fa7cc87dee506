/*
 * Names each mapped class's table after its entity type plus "s", so Version goes to Versions.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace RENTELIO.Domain.Persistence.Conventions
{
	public class ClassTableNameConvention : IClassConvention 
	{
		public void Apply(IClassInstance instance)
		{
			instance.Table(string.Format("{0}s", instance.EntityType.Name));
		}
	}
}
