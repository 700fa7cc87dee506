// Stand-in for the NailsFramework (outside code, not served by any registry): only the members RENTELIO calls,
// written from its callers. IoC is handed on to Unity, logging to log4net, persistence to NHibernate and
// interception to Castle.Core's DynamicProxy.
using NailsFramework.Config;
using NailsFramework.IoC;
using NailsFramework.Logging;

namespace NailsFramework
{
    public static class Nails
    {
        public static ObjectFactory ObjectFactory { get; internal set; }

        public static ILogger Log { get; internal set; }

        public static NailsConfiguration Configure()
        {
            return new NailsConfiguration();
        }
    }
}
