/*
 * Configuration entry that names a configurator type and carries a block of XML settings for it.
 * It reads both itself, from the raw reader. It checks that the type implements
 * IPackageRegistrationServiceConfigurator and has a public constructor taking an XmlElement.
 * GetConfigurator then builds a configurator from the parsed XML's root element.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace RENTELIO.Execution.Support.PackageRegistration.Configuration
{
    public class PackageRegistrationServiceConfiguratorElement : ConfigurationElement
    {
        private const string TypeNameAttribute = "typeName";

        public Type Type { get; private set; }
        public XmlDocument Configuration { get; private set; }
        private ConstructorInfo Constructor { get; set; }

        /// <summary>
        /// Does not call the base, so the typeName attribute and the inner text are the only things
        /// read; any error becomes the configuration exception below.
        /// </summary>
        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            try
            {
                // The attribute must be read before the content call, which moves the reader past
                // the element.
                var typeName = reader.GetAttribute(TypeNameAttribute);
                // The element's content must be text, for example XML inside CDATA; the library
                // method throws if the element has child elements, and LoadXml then requires that
                // text to be a well-formed document.
                var configurationString = reader.ReadElementContentAsString();
                
                Configuration = new XmlDocument();
                // With no resolver, external resources referenced by the embedded XML are not
                // fetched.
                Configuration.XmlResolver = null;
                Configuration.LoadXml(configurationString);

                Type = LoadConfiguratorType(typeName);
            }
            catch (Exception exception)
            {
                throw new InvalidPackageRegistrationServiceConfiguratorConfigurationException(exception);
            }
        }

        private Type LoadConfiguratorType(string typeName)
        {
            var configuratorType = Type.GetType(typeName, true);
            if (!typeof(IPackageRegistrationServiceConfigurator).IsAssignableFrom(configuratorType))
            {
                throw new InvalidCastException(string.Format("The type {0} is not a valid IPackageRegistrationServiceConfigurator", typeName));
            }

            // The constructor is kept, because GetConfigurator calls it later.
            Constructor = configuratorType.GetConstructor(new[] { typeof(XmlElement) });
            if (Constructor == null)
            {
                throw new Exception(string.Format("The type {0} is not a valid IPackageRegistrationServiceConfigurator", typeName));
            }

            return configuratorType;
        }

        /// <summary>
        /// Only valid after deserialization has set Constructor and Configuration; each call builds
        /// a new configurator from the same root element.
        /// </summary>
        public IPackageRegistrationServiceConfigurator GetConfigurator()
        {
            return Constructor.Invoke(new object[] { Configuration.DocumentElement }) as IPackageRegistrationServiceConfigurator;
        }
    }
}
