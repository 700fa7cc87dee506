/*
 * Exception raised when one or more versions have no deployment package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Development;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.Exceptions
{
    [Serializable]
    public class MissingVersionDeploymentPackageException : BaseException
    {
        /// <summary>
        /// The message lists each version's full name on its own line, for example two versions
        /// give "… package: A" followed by a new line and then "B".
        /// </summary>
        public MissingVersionDeploymentPackageException(IEnumerable<IVersion> versions)
            : base(string.Format("The following versions are missing their deployment package: {0}", string.Join(Environment.NewLine, versions.Select(x => x.GetFullName()))))
        {
        }
    }
}
