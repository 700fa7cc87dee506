/*
 * Makes every many-to-one reference non-nullable and names its foreign key FK_<owner>_<target>, so
 * Version.Component becomes FK_Version_Component. Explicit Nullable() calls in a map take
 * precedence.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Inspections;
using FluentNHibernate.Conventions.Instances;

namespace RENTELIO.Domain.Persistence.Conventions
{
	public class ReferenceConvention : IReferenceConvention
	{
		public void Apply(IManyToOneInstance instance)
		{

			instance.Not.Nullable();
			instance.ForeignKey(string.Format(
				"FK_{0}_{1}",
				instance.EntityType.Name,
				instance.Class.Name));
		}
	}
}
