/*
 * Maps the ParameterValue hierarchy into one table split by Type. Each value must reference a
 * Parameter and a Definition, with keys FK_ParameterValue_Parameter and
 * FK_ParameterValue_Definition.
 */
using System;
using FluentNHibernate.Mapping;
using RENTELIO.Domain.Infrastructure;
using System.Linq.Expressions;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class ParameterValueMap : EntityMap<ParameterValue> {
		public const string DiscriminatorColumn = "Type";		

		public ParameterValueMap()
		{
			DiscriminateSubClassesOnColumn(DiscriminatorColumn);
			References(x => x.Parameter).Class<Parameter>();
			References(x => x.Definition).Class<Definition>();
			// The value is kept in serialized form as text.
			Map(x => x.SerializedValue).CustomSqlType("text");
		}
	}
}
