/*
 * Makes each one-to-many collection inverse, so the child's reference holds the key, and cascades
 * all operations, deleting orphaned children.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace RENTELIO.Domain.Persistence.Conventions
{
	public class HasManyConvention : IHasManyConvention
	{
		public void Apply(IOneToManyCollectionInstance instance)
		{
			instance.Cascade.AllDeleteOrphan();
			instance.Inverse();
		}
	}
}
