/*
 * Builds NHibernate configuration from one mapping assembly and one convention set, in two ways.
 * Configure applies a Fluent persistence model to a NailsFramework data mapper.
 * CreateSessionFactory builds a standalone SQL Server 2008 session factory from a named connection
 * string.
 */
using RENTELIO.Domain.Persistence.Conventions;
using RENTELIO.Domain.Persistence.Mappings;
using FluentNHibernate;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NailsFramework.Persistence;
using NHibernate;
using NHibernate.Cfg;

namespace RENTELIO.Domain.Persistence
{
	public static class Configuration
	{
		public static void Configure(NailsFramework.Persistence.NHibernate dataMapper)
		{
			dataMapper.Configure(c =>
			{
				var model = new PersistenceModel();

				model.AddMappingsFromAssembly(typeof(Mappings.Development.VersionMap).Assembly);
				model.Conventions.AddFromAssemblyOf<ReferenceConvention>();

				// Applies the gathered maps and conventions to the configuration the data mapper
				// hands in.
				model.Configure(c);
			});
		}
		internal static ISessionFactory CreateSessionFactory(string connectionStringKey)
		{
			return Fluently.Configure()
				.Database(MsSqlConfiguration.MsSql2008
				.ConnectionString(c => c.FromConnectionStringWithKey(connectionStringKey)))
				.Mappings(m => m.FluentMappings
					.AddFromAssemblyOf<Mappings.Development.VersionMap>()
					.Conventions.AddFromAssemblyOf<ReferenceConvention>())
				.BuildSessionFactory();			
		}
	}
}
