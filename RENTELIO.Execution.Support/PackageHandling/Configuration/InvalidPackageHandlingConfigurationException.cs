/*
 * Wraps any failure to load a package handler type from configuration, keeping the cause as the
 * inner exception.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.PackageHandling.Configuration
{
    [Serializable]
    class InvalidPackageHandlingConfigurationException : BaseException
    {
        public InvalidPackageHandlingConfigurationException(Exception innerException) :
            base("The configuration for the Package Handler is invalid, please check inner exception for further details", innerException)
        { }
    }
}
