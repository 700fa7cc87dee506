using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class TemplateTypeMap : DescribedEntityMap<TemplateType>
	{
		public TemplateTypeMap()
		{
			Map(x => x.Enabled);
			Map(x => x.TemplateContentEditorConverterType);
			Map(x => x.TemplateContentEditorViewName);
			// Type_id matches the column that the Type reference in TemplateMap writes.
			HasMany<Template>(x => x.Templates).Access.CamelCaseField().KeyColumn("Type_id");
		}
	}
}
