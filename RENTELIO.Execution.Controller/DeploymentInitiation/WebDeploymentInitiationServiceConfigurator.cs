/*
 * Hosts the WCF WebDeploymentInitiationService at the URL given by the configuration element's
 * hostingUrl attribute, with metadata published over HTTP GET. SetUp builds and opens the
 * ServiceHost. TearDown closes it only while IsConfigured reports an opened host, then drops the
 * reference so that a later SetUp starts fresh.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;
using RENTELIO.Execution.Support.DeploymentInitiation;

namespace RENTELIO.Execution.Controller.DeploymentInitiation
{
  public sealed class WebDeploymentInitiationServiceConfigurator : DeploymentInitiationServiceConfiguratorBase
  {
    private const string HostingUrlAttribute = "hostingUrl";
    private ServiceHost serviceHost;

    public WebDeploymentInitiationServiceConfigurator(XmlElement xml)
      : base(xml) {
    }

    public override void SetUp() {
      String hostingUrl = 
        this.Configuration.GetAttribute(
          WebDeploymentInitiationServiceConfigurator.HostingUrlAttribute);
      this.serviceHost = new ServiceHost(
          typeof(WebDeploymentInitiationService), new Uri(hostingUrl));
      this.serviceHost.Description.Behaviors.Add(
          new ServiceMetadataBehavior() { HttpGetEnabled = true });
      this.serviceHost.Open();
    }

    internal Boolean IsConfigured
    {
      get
      {
        return this.serviceHost != null
          && this.serviceHost.State == CommunicationState.Opened;
      }
    }

    public override void TearDown() {
      // A host that faulted or never reached Opened is neither closed nor cleared here.
      if (this.IsConfigured)
      {
        this.serviceHost.Close();
        this.serviceHost = null;
      }
    }
  }
}
