/*
 * Raised when no handler is registered for a package type; the message gives the type's Id and
 * Name, for example "3 - Zip".
 */
using System;
using RENTELIO.Execution.Support.Information;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.PackageHandling
{
    [Serializable]
    public class PackageHandlerNotFoundException : BaseException
    {
        public PackageHandlerNotFoundException(PackageTypeInfo packageType) :
            base(string.Format("Unable to find a valid Template Handler for the Package Type {0} - {1}", packageType.Id, packageType.Name))
        { }
    }
}
