/*
 * Wraps any failure to read or load a package registration service configurator entry, keeping the
 * cause as the inner exception.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.PackageRegistration.Configuration
{
    [Serializable]
    public class InvalidPackageRegistrationServiceConfiguratorConfigurationException : BaseException
    {
        public InvalidPackageRegistrationServiceConfiguratorConfigurationException(Exception innerException) :
            base("The configuration for the Package Registration Service Configurator is invalid, please check inner exception for further details", innerException)
        { }
    }
}
