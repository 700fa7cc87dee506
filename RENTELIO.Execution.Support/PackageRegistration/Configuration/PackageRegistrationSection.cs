/*
 * Configuration section listing the package registration service configurators. It is read under
 * the section name below, and its entries are edited with add, clear and remove elements.
 */
using System.Configuration;

namespace RENTELIO.Execution.Support.PackageRegistration.Configuration
{
    public class PackageRegistrationSection : ConfigurationSection
    {
        private const string ServiceConfiguratorsElement = "serviceConfigurators";
        public const string SectionName = "packageRegistration";

        /// <summary>
        /// Each entry is a PackageRegistrationServiceConfiguratorElement, which loads its own type
        /// and embedded XML.
        /// </summary>
        [ConfigurationProperty(ServiceConfiguratorsElement, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(PackageRegistrationServiceConfiguratorElementCollection), AddItemName = "add",
          ClearItemsName = "clear", RemoveItemName = "remove")]
        public PackageRegistrationServiceConfiguratorElementCollection ServiceConfigurators
        {
            get
            {
                return (PackageRegistrationServiceConfiguratorElementCollection)base[ServiceConfiguratorsElement];
            }
        }
    }
}
