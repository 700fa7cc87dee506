// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;
using NHibernate;

namespace NailsFramework.Persistence
{
    public interface IDataMapper
    {
        void Initialize();

        ISession OpenSession();
    }

    /// <summary>Nails' data mapper handed on to NHibernate: the program's config file, then the Configure callbacks.</summary>
    public class NHibernate : IDataMapper
    {
        private Action<global::NHibernate.Cfg.Configuration> configure = c => { };
        private ISessionFactory sessionFactory;

        public void Configure(Action<global::NHibernate.Cfg.Configuration> configure)
        {
            this.configure += configure;
        }

        public void Initialize()
        {
            var configuration = new global::NHibernate.Cfg.Configuration();
            configuration.Configure();
            configure(configuration);
            sessionFactory = configuration.BuildSessionFactory();
        }

        public ISession OpenSession()
        {
            return sessionFactory.OpenSession();
        }
    }

    public class NullDataMapper : IDataMapper
    {
        public void Initialize()
        {
        }

        public ISession OpenSession()
        {
            throw new InvalidOperationException("No data mapper is configured");
        }
    }
}
