// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using NailsFramework.Aspects;
using NailsFramework.IoC;
using NailsFramework.Logging;
using NailsFramework.Persistence;
using NailsFramework.UnitOfWork;
using NailsFramework.UserInterface;

namespace NailsFramework.Config
{
    public class NailsConfiguration
    {
        internal IoCContainer Container;
        internal ILogger Logger = new NullLogger();
        internal IDataMapper DataMapper = new NullDataMapper();
        internal readonly List<Assembly> Assemblies = new List<Assembly> { typeof(Nails).Assembly };
        internal readonly List<KeyValuePair<Type, Type>> Behaviors = new List<KeyValuePair<Type, Type>>();

        public NailsConfiguration()
        {
            IoC = new IoCConfiguration(this);
            Logging = new LoggingConfiguration(this);
            Persistence = new PersistenceConfiguration(this);
            UserInterface = new UserInterfaceConfiguration(this);
            UnitOfWork = new UnitOfWorkConfiguration(this);
            Aspects = new AspectsConfiguration(this);
        }

        public IoCConfiguration IoC { get; private set; }
        public LoggingConfiguration Logging { get; private set; }
        public PersistenceConfiguration Persistence { get; private set; }
        public UserInterfaceConfiguration UserInterface { get; private set; }
        public UnitOfWorkConfiguration UnitOfWork { get; private set; }
        public AspectsConfiguration Aspects { get; private set; }

        public NailsConfiguration InspectAssemblyOf<T>()
        {
            if (!Assemblies.Contains(typeof(T).Assembly))
                Assemblies.Add(typeof(T).Assembly);
            return this;
        }

        public void Initialize()
        {
            Initialize(true);
        }

        public void Initialize(bool configureDataMapper)
        {
            Nails.Log = Logger;
            if (configureDataMapper)
                DataMapper.Initialize();
            NailsFramework.UnitOfWork.ConnectionBoundUnitOfWork.DataMapper = DataMapper;
            var container = Container ?? new IoC.Unity();
            Nails.ObjectFactory = new ObjectFactory(container, Behaviors);
            container.RegisterInstance(typeof(CurrentUnitOfWork), new CurrentUnitOfWork());
            container.Register(typeof(IBag<>), typeof(Bag<>), false);
            foreach (var assembly in Assemblies)
                Nails.ObjectFactory.RegisterLemmings(assembly);
        }
    }

    public class IoCConfiguration
    {
        private readonly NailsConfiguration configuration;
        internal IoCConfiguration(NailsConfiguration configuration) { this.configuration = configuration; }

        public NailsConfiguration Container<T>() where T : IoCContainer, new()
        {
            configuration.Container = new T();
            return configuration;
        }
    }

    public class LoggingConfiguration
    {
        private readonly NailsConfiguration configuration;
        internal LoggingConfiguration(NailsConfiguration configuration) { this.configuration = configuration; }

        public NailsConfiguration Logger<T>() where T : ILogger, new()
        {
            configuration.Logger = new T();
            return configuration;
        }
    }

    public class PersistenceConfiguration
    {
        private readonly NailsConfiguration configuration;
        internal PersistenceConfiguration(NailsConfiguration configuration) { this.configuration = configuration; }

        public NailsConfiguration DataMapper<T>() where T : IDataMapper, new()
        {
            return DataMapper<T>(x => { });
        }

        public NailsConfiguration DataMapper<T>(Action<T> configure) where T : IDataMapper, new()
        {
            var dataMapper = new T();
            configure(dataMapper);
            configuration.DataMapper = dataMapper;
            return configuration;
        }
    }

    public class UserInterfaceConfiguration
    {
        private readonly NailsConfiguration configuration;
        internal UserInterfaceConfiguration(NailsConfiguration configuration) { this.configuration = configuration; }

        /// <summary>The stand-in's platforms need no set-up: NailsController does the MVC work itself.</summary>
        public NailsConfiguration Platform<T>() where T : IUIPlatform, new()
        {
            return configuration;
        }
    }

    public class UnitOfWorkConfiguration
    {
        private readonly NailsConfiguration configuration;
        internal UnitOfWorkConfiguration(NailsConfiguration configuration) { this.configuration = configuration; }

        public NailsConfiguration ConnectionBoundUnitOfWork(bool transactional)
        {
            NailsFramework.UnitOfWork.ConnectionBoundUnitOfWork.Transactional = transactional;
            return configuration;
        }
    }

    public class AspectsConfiguration
    {
        private readonly NailsConfiguration configuration;
        internal AspectsConfiguration(NailsConfiguration configuration) { this.configuration = configuration; }

        public BehaviorTarget ApplyBehavior<T>() where T : IBehavior, new()
        {
            return new BehaviorTarget(configuration, typeof(T));
        }
    }

    public class BehaviorTarget
    {
        private readonly NailsConfiguration configuration;
        private readonly Type behaviorType;

        internal BehaviorTarget(NailsConfiguration configuration, Type behaviorType)
        {
            this.configuration = configuration;
            this.behaviorType = behaviorType;
        }

        public NailsConfiguration ToInheritorsOf<T>()
        {
            configuration.Behaviors.Add(new KeyValuePair<Type, Type>(typeof(T), behaviorType));
            return configuration;
        }
    }
}
