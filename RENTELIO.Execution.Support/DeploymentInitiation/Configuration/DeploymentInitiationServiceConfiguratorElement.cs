/*
 * Reads one configurator entry from application configuration: a typeName attribute naming a type,
 * and element text holding an XML document for that type. DeserializeElement parses both, checks
 * the type and caches its XmlElement constructor. GetConfigurator then builds a configurator from
 * that constructor and the parsed document. Any failure while reading is rethrown as
 * InvalidDeploymentInitiationServiceConfigurationException, so a bad entry fails when the
 * configuration is read.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace RENTELIO.Execution.Support.DeploymentInitiation.Configuration
{
    public class DeploymentInitiationServiceConfiguratorElement : ConfigurationElement
    {
        #region Constructors

        private const string TypeNameAttribute = "typeName";

        #endregion

        #region Properties

        public Type Type { get; private set; }
        public XmlDocument Configuration { get; private set; }
        private ConstructorInfo Constructor { get; set; }

        #endregion

        #region Inherited Operations

        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            try
            {
                // The attribute has to be read first, because ReadElementContentAsString consumes
                // the element and moves the reader past it.
                string typeName = reader.GetAttribute(TypeNameAttribute);
                string configurationString = reader.ReadElementContentAsString();
                Configuration = new XmlDocument();
                // With no resolver, external resources referenced by the configuration XML, such
                // as DTDs or entities, are not loaded.
                Configuration.XmlResolver = null;
                Configuration.LoadXml(configurationString);
                Type = LoadConfiguratorType(typeName);
            }
            catch (Exception ex)
            {
                throw new InvalidDeploymentInitiationServiceConfigurationException(ex);
            }
        }

        private Type LoadConfiguratorType(string typeName)
        {
            Type configuratorType = Type.GetType(typeName, true);
            if (!typeof(IDeploymentInitiationServiceConfigurator).IsAssignableFrom(configuratorType))
                throw new InvalidCastException(string.Format("The type {0} is not a valid IDeploymentInitiationServiceConfigurator", typeName));
            // Only a public constructor taking exactly one XmlElement qualifies, and
            // GetConfigurator depends on it.
            Constructor = configuratorType.GetConstructor(new[]{typeof(XmlElement)});
            if (Constructor == null) throw new Exception(string.Format("The type {0} is not a valid IDeploymentInitiationServiceConfigurator", typeName));
            return configuratorType;
        }

        #endregion

        #region Operations

        public IDeploymentInitiationServiceConfigurator GetConfigurator()
        {
            // Call this only after deserialization has set Constructor. Each call creates a fresh
            // configurator from the document's root element.
            return Constructor.Invoke(new object[] {Configuration.DocumentElement}) as IDeploymentInitiationServiceConfigurator;
        }
        
        #endregion
    }
}
