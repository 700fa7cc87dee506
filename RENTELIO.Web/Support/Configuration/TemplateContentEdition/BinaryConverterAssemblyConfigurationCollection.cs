/*
 * Configuration collection of binary converter assembly elements, keyed by assembly name.
 */
using System.Configuration;

namespace RENTELIO.Web.Support.Configuration.TemplateContentEdition
{
    public class BinaryConverterAssemblyConfigurationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new BinaryConverterAssemblyConfiguration();
        }

        /// <summary>
        /// Elements are identified by assembly name, so each name must be unique within the
        /// collection.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return (element as BinaryConverterAssemblyConfiguration).AssemblyName;
        }
    }
}
