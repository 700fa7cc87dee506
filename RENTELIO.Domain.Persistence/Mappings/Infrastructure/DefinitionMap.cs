/*
 * Maps the Definition hierarchy into one table split by the Type column. Its ParameterValues
 * collection is read through a camel-case field and, under HasManyConvention, is inverse and
 * cascading.
 */
using System;
using FluentNHibernate.Mapping;
using RENTELIO.Domain.Infrastructure;
using System.Linq.Expressions;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class DefinitionMap : EntityMap<Definition> {
		public const string DiscriminatorColumn = "Type";		

		public DefinitionMap()
		{
			DiscriminateSubClassesOnColumn(DiscriminatorColumn);
			HasMany<ParameterValue>(x => x.ParameterValues).Access.CamelCaseField();
		}
	}
}
