/*
 * Configuration collection of configurator elements. Each element is keyed by the configurator
 * Type it resolved while deserializing, so entries are told apart by resolved type and not by
 * position.
 */
using System;
using System.Configuration;

namespace RENTELIO.Execution.Support.DeploymentInitiation.Configuration
{
    public class DeploymentInitiationServiceConfiguratorElementCollection : ConfigurationElementCollection
    {
        #region Inherited Operations

        protected override ConfigurationElement CreateNewElement()
        {
            return new DeploymentInitiationServiceConfiguratorElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return (element as DeploymentInitiationServiceConfiguratorElement).Type;
        }

        #endregion
    }
}
