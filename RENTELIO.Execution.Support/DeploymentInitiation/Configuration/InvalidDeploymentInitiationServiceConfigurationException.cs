/*
 * Exception thrown when a configurator element fails to deserialize. It carries a fixed message
 * and keeps the original failure as its inner exception.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.DeploymentInitiation.Configuration
{
    [Serializable]
    public class InvalidDeploymentInitiationServiceConfigurationException : BaseException
    {
        #region Constructors

        public InvalidDeploymentInitiationServiceConfigurationException(Exception innerException)
            : base("The configuration for the Deployment Initiation Service Configurator is invalid, please check inner exception for further details", innerException)
        {
        }

        #endregion
    }
}
