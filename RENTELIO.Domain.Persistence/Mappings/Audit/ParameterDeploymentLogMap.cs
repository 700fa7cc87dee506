/*
 * Maps the parameter deployment log hierarchy into one table, where the Type column tells the
 * subclasses apart. Each row references its VersionDeploymentLog and stores a parameter name and
 * value.
 */
using System;
using FluentNHibernate.Mapping;
using RENTELIO.Domain.Audit;

namespace RENTELIO.Domain.Persistence.Mappings.Audit
{
	public class ParameterDeploymentLogMap : EntityMap<ParameterDeploymentLog>
	{
		public const string DiscriminatorColumn = "Type";

		public ParameterDeploymentLogMap()
		{
			DiscriminateSubClassesOnColumn(DiscriminatorColumn);
			References(x => x.VersionDeploymentLog).Class<VersionDeploymentLog>();
			Map(x => x.ParameterName);
			// Stored as text so long values are not held to the default string column length.
			Map(x => x.ParameterValue).CustomSqlType("text");
		}
	}
}
