// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;
using global::Unity;
using global::Unity.Lifetime;

namespace NailsFramework.IoC
{
    /// <summary>Nails' container handed on to the Unity package.</summary>
    public class Unity : IoCContainer
    {
        private readonly IUnityContainer container = new UnityContainer();

        public override void Register(Type service, Type implementation, bool singleton)
        {
            container.RegisterType(service, implementation, null, (ITypeLifetimeManager)Lifetime(singleton));
        }

        public override void RegisterFactory(Type service, Func<object> factory, bool singleton)
        {
            container.RegisterFactory(service, c => factory(), (IFactoryLifetimeManager)Lifetime(singleton));
        }

        public override void RegisterInstance(Type service, object instance)
        {
            container.RegisterInstance(service, instance);
        }

        public override object Resolve(Type service)
        {
            return container.Resolve(service);
        }

        private static LifetimeManager Lifetime(bool singleton)
        {
            return singleton ? (LifetimeManager)new ContainerControlledLifetimeManager() : new TransientLifetimeManager();
        }
    }
}
