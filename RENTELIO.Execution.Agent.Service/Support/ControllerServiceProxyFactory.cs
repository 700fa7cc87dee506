/*
 * Creates basic HTTP proxies for the controller service, each aimed at the configured controller
 * address, and releases them when callers hand them back. One channel factory, built in the
 * constructor, is shared by every proxy.
 */
using RENTELIO.Execution.Agent.Service.Configuration;
using RENTELIO.Execution.Agent.Support;
using RENTELIO.Execution.Support.Contracts;
using NailsFramework.IoC;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;


namespace RENTELIO.Execution.Agent.Service.Support
{
	[Lemming(Singleton = true)]
	public class ControllerServiceProxyFactory : IControllerServiceProxyFactory
	{
		private ChannelFactory<IControllerService> channelFactory;

		public ControllerServiceProxyFactory()
		{
			channelFactory = new ChannelFactory<IControllerService>(new BasicHttpBinding());
		}


		#region IControllerServiceProxyFactory Members

		public IControllerService Create()
		{
			return channelFactory.CreateChannel(GetEndpointAddress());
		}

		public void Dispose(IControllerService controllerServiceProxy)
		{
			if (controllerServiceProxy is IChannel)
			{
				var channel = controllerServiceProxy as IChannel;
				// A faulted channel cannot be closed cleanly because Close would throw, so it is
				// aborted instead.
				if (channel.State == CommunicationState.Faulted)
					channel.Abort();
				else
					channel.Close();
			}
		}

		#endregion

		private static EndpointAddress GetEndpointAddress()
		{
			return new EndpointAddress(String.Format("http://{0}/DeploymentController",
				ApplicationConfiguration.ControllerAddress));
		}
	}
}
