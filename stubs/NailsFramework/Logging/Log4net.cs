// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using System;
using log4net;
using log4net.Config;

namespace NailsFramework.Logging
{
    public interface ILogger
    {
        void Info(string message);

        void Error(string message, Exception exception);
    }

    /// <summary>Nails' logger handed on to log4net, configured from the program's config file.</summary>
    public class Log4net : ILogger
    {
        private readonly ILog log;

        public Log4net()
        {
            XmlConfigurator.Configure();
            log = LogManager.GetLogger("Nails");
        }

        public void Info(string message)
        {
            log.Info(message);
        }

        public void Error(string message, Exception exception)
        {
            log.Error(message, exception);
        }
    }

    public class NullLogger : ILogger
    {
        public void Info(string message)
        {
        }

        public void Error(string message, Exception exception)
        {
        }
    }
}
