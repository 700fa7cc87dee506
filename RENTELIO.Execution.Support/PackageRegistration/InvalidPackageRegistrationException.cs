/*
 * Raised when a package can't be registered because some required element couldn't be determined;
 * the message names that element.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.PackageRegistration
{
    [Serializable]
    public class InvalidPackageRegistrationException : BaseException
    {
        public InvalidPackageRegistrationException(string missingElement) :
            base(string.Format("Unable to register package as the {0} couldn't be determined", missingElement))
        { }
    }
}
