using System;
using FluentNHibernate.Mapping;
using RENTELIO.Domain.Infrastructure;
using System.Linq.Expressions;

namespace RENTELIO.Domain.Persistence.Mappings.Infrastructure
{
	public class ParameterValueMap : EntityMap<ParameterValue> {
		public const string DiscriminatorColumn = "Type";		
	}
}
