/*
 * Wraps any failure to load a template handler type from configuration, keeping the cause as the
 * inner exception.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.TemplateHandling.Configuration
{
    [Serializable]
    class InvalidTemplateHandlingConfigurationException : BaseException
    {
        public InvalidTemplateHandlingConfigurationException(Exception innerException) :
            base("The configuration for the Template Handler is invalid, please check inner exception for further details", innerException)
        { }
    }
}
