using System;
using System.ServiceModel;
using System.ServiceProcess;
using RENTELIO.Execution.Controller.Service.Configuration;
using RENTELIO.Execution.Support.Contracts;

namespace RENTELIO.Execution.Controller.Service
{
    /// <summary>
    /// Hosts the Controller as a Windows service that exposes IControllerService over WCF.
    /// </summary>
    internal class ControllerWindowsService : ServiceBase
    {
        private ServiceHost serviceHost;

        public ControllerWindowsService()
        {
            ServiceName = "RENTELIO Execution Controller";
        }

        protected override void OnStart(string[] args)
        {
            serviceHost = new ServiceHost(typeof(ControllerServiceWCFWrapper), new Uri(ApplicationConfiguration.ControllerServiceHostingUrl));
            // The empty relative address puts the endpoint at the configured base URL.
            // BasicHttpBinding has to match what callers use.
            serviceHost.AddServiceEndpoint(typeof(IControllerService), new BasicHttpBinding(), string.Empty);
            serviceHost.Open();
        }

        protected override void OnStop()
        {
            serviceHost.Close();
        }
    }
}
