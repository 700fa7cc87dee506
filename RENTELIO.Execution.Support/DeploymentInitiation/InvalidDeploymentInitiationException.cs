/*
 * Exception that names the input a deployment could not be initiated without. For example, passing
 * "release" yields "Unable to initiate deployment as the release couldn't be determined".
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Execution.Support.DeploymentInitiation
{
    [Serializable]
    public class InvalidDeploymentInitiationException : BaseException
    {
        #region Constructors

        public InvalidDeploymentInitiationException(string missingElement)
            : base(string.Format("Unable to initiate deployment as the {0} couldn't be determined", missingElement))
        {
        }

        #endregion
    }
}
