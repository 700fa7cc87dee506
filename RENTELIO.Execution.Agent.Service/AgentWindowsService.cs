using System;
using System.ServiceModel;
using System.ServiceProcess;
using RENTELIO.Execution.Agent.Service.Configuration;
using RENTELIO.Execution.Support.Contracts;
using NailsFramework;


namespace RENTELIO.Execution.Agent.Service
{
	internal class AgentWindowsService : ServiceBase
	{
		private IAgentCoordinator coordinator;
		private ServiceHost serviceHost;

		public AgentWindowsService()
		{
			this.ServiceName = "RENTELIO Execution Agent";
		}

		/// <summary>
		/// The coordinator starts before the host opens, so incoming calls find it running. OnStop
		/// reverses the order.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			this.coordinator = Nails.ObjectFactory.GetObject<IAgentCoordinator>();
			this.coordinator.Start();

			this.serviceHost = new ServiceHost(typeof(AgentServiceWCFWrapper), new Uri(ApplicationConfiguration.AgentServiceHostingUrl));
			// With an empty relative address, the endpoint listens at the base URL itself.
			this.serviceHost.AddServiceEndpoint(typeof(IAgentService), new BasicHttpBinding(), string.Empty);
			this.serviceHost.Open();
		}

		protected override void OnStop()
		{
			this.serviceHost.Close();
			this.coordinator.Stop();
		}
	}
}
