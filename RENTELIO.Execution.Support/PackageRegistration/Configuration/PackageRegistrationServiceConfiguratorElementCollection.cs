/*
 * Collection of configurator entries for the package registration section.
 */
using System.Configuration;

namespace RENTELIO.Execution.Support.PackageRegistration.Configuration
{
    public class PackageRegistrationServiceConfiguratorElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new PackageRegistrationServiceConfiguratorElement();
        }

        /// <summary>
        /// Entries are keyed by their loaded configurator Type, not by a string attribute, so
        /// matching between entries compares types.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return (element as PackageRegistrationServiceConfiguratorElement).Type;
        }
    }
}
