// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;

namespace NailsFramework.IoC
{
    public abstract class IoCContainer
    {
        public abstract void Register(Type service, Type implementation, bool singleton);

        public abstract void RegisterFactory(Type service, Func<object> factory, bool singleton);

        public abstract void RegisterInstance(Type service, object instance);

        public abstract object Resolve(Type service);
    }
}
