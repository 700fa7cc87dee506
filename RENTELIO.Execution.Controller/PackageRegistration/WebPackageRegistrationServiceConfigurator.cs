/*
 * Hosts the WCF WebPackageRegistrationService at the URL in the configuration element's hostingUrl
 * attribute, with metadata published over HTTP GET. SetUp creates and opens the ServiceHost.
 * TearDown closes it only while IsConfigured sees an opened host, then clears the field so SetUp
 * can run again. Unlike the deployment-initiation counterpart, the class is not sealed.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;
using RENTELIO.Execution.Support.PackageRegistration;

namespace RENTELIO.Execution.Controller.PackageRegistration
{
  public class WebPackageRegistrationServiceConfigurator : PackageRegistrationServiceConfiguratorBase
  {
    private const string HostingUrlAttribute = "hostingUrl";
    private ServiceHost serviceHost;

    public WebPackageRegistrationServiceConfigurator(XmlElement xml)
      : base(xml) {
    }

    public override void SetUp() {
      String hostingUrl = 
        this.Configuration.GetAttribute(WebPackageRegistrationServiceConfigurator.HostingUrlAttribute);
      this.serviceHost = new ServiceHost(
        typeof(WebPackageRegistrationService), new Uri(hostingUrl));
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
      // Hosts in the Faulted or Created state are skipped, so they are not closed here.
      if (this.IsConfigured)
      {
        this.serviceHost.Close();
        this.serviceHost = null;
      }
    }
  }
}
