/*
 * Maps the Template hierarchy into one table split by Type. It holds the enabled and multi-server
 * flags, binary content and a Parameters collection read through a camel-case field.
 */
using System;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class TemplateMap : DescribedEntityMap<Domain.Infrastructure.Template> {
		public const string DiscriminatorColumn = "Type";		

		public TemplateMap()
		{
			DiscriminateSubClassesOnColumn(DiscriminatorColumn);
			Map(x => x.Enabled);
			Map(x => x.MultipleServersSupport);
			Map(x => x.Content).CustomSqlType("bytea").Length(int.MaxValue);
			// Required under ReferenceConvention, with key FK_Template_TemplateType.
			References(x => x.Type).Class<Domain.Infrastructure.TemplateType>();
			HasMany<Domain.Infrastructure.Parameter>(x => x.Parameters).Access.CamelCaseField();
		}
	}
}
