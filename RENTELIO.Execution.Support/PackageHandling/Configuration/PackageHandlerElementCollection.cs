/*
 * Configuration collection that creates PackageHandlerElement entries and keys each one by its
 * PackageTypeName, so entries are looked up by package type name.
 */
using System.Configuration;

namespace RENTELIO.Execution.Support.PackageHandling.Configuration
{
    public class PackageHandlerElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new PackageHandlerElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PackageHandlerElement)element).PackageTypeName;
        }
    }
}
