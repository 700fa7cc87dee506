using System;
using FluentNHibernate.Mapping;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class TemplateMap : DescribedEntityMap<Domain.Infrastructure.Template> {
		public const string DiscriminatorColumn = "Type";		
	}
}
