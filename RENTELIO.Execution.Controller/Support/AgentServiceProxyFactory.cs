/*
 * A singleton that creates basic-HTTP client proxies for IAgentService, one per deployment agent,
 * each addressed by the agent's Address under the DeploymentAgent path. All proxies come from one
 * shared ChannelFactory. Callers pair Create with Dispose.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Execution.Support.Contracts;

namespace RENTELIO.Execution.Controller.Support
{
  internal class AgentServiceProxyFactory
  {
    public static readonly AgentServiceProxyFactory Instance = 
      new AgentServiceProxyFactory();

    private ChannelFactory<IAgentService> channelFactory;

    private AgentServiceProxyFactory()
    {
      this.channelFactory = new ChannelFactory<IAgentService>(new BasicHttpBinding());
    }

    public IAgentService Create(IDeploymentAgent deploymentAgent)
    {
      return channelFactory.CreateChannel(GetEndpointAddress(deploymentAgent));
    }

    public void Dispose(IAgentService agentServiceProxy)
    {
      // Proxies that are not channels are ignored. A faulted channel is aborted because Close on a
      // faulted channel throws.
      if (agentServiceProxy is IChannel)
      {
        var channel = agentServiceProxy as IChannel;
        if (channel.State == CommunicationState.Faulted)
          channel.Abort();
        else
          channel.Close();
      }
    }

    private static EndpointAddress GetEndpointAddress(IDeploymentAgent deploymentAgent)
    {
      return new EndpointAddress(String.Format("http://{0}/DeploymentAgent", deploymentAgent.Address));
    }
  }
}
