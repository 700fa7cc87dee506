/*
 * Wraps any failure that happens while a deployment package is prepared, keeping the cause as the
 * inner exception.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.PackageHandling
{
    [Serializable]
    public class PackageHandlingException : BaseException
    {
        public PackageHandlingException(Exception innerException) : 
            base("An error occurred while handling the deployment package, please check inner exception for further details", innerException) { }
    }
}
