/*
 * Configuration element for one binary converter assembly: a required assembly name and an
 * optional version flag.
 */
using System.Configuration;

namespace RENTELIO.Web.Support.Configuration.TemplateContentEdition
{
    public class BinaryConverterAssemblyConfiguration : ConfigurationElement
    {
        /// <summary>
        /// Attribute names used both in the property declarations and in the indexer lookups.
        /// </summary>
        private const string AssemblyNameAttribute = "assemblyName";
        private const string SpecificVersionAttribute = "specificVersion";

        [ConfigurationProperty(AssemblyNameAttribute, IsRequired = true)]
        public string AssemblyName
        {
            get { return (string)base[AssemblyNameAttribute]; }
        }

        /// <summary>
        /// Defaults to true when the attribute is omitted. A missing assemblyName, being required,
        /// fails configuration loading instead.
        /// </summary>
        [ConfigurationProperty(SpecificVersionAttribute, IsRequired = false, DefaultValue = true)]
        public bool SpecificVersion
        {
            get { return (bool)base[SpecificVersionAttribute]; }
        }
    }
}
