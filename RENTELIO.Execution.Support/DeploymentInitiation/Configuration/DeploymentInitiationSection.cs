/*
 * Declares the configuration section that holds a collection of deployment-initiation service
 * configurators. It is read from configuration under the section name below, and its entries are
 * exposed through a typed collection.
 */
using System.Configuration;

namespace RENTELIO.Execution.Support.DeploymentInitiation.Configuration
{
    public class DeploymentInitiationSection : ConfigurationSection
    {
        private const string ServiceConfiguratorsElement = "serviceConfigurators";
        public const string SectionName = "deploymentInitiation";

        [ConfigurationProperty(ServiceConfiguratorsElement, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(DeploymentInitiationServiceConfiguratorElementCollection), AddItemName = "add",
          ClearItemsName = "clear", RemoveItemName = "remove")]
        public DeploymentInitiationServiceConfiguratorElementCollection ServiceConfigurators
        {
            get
            {
                // Casts the stored value to the collection type named in the attributes above,
                // whose add, clear and remove child elements edit its entries.
                return (DeploymentInitiationServiceConfiguratorElementCollection)base[ServiceConfiguratorsElement];
            }
        }
    }
}
