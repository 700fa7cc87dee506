/*
 * A package handler prepares a package and returns a token. The token yields parameter values
 * derived from the package, and Release takes the token back once it is no longer needed.
 */
using System.Collections.Generic;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.PackageHandling
{
    public interface IPackageHandler
    {
        #region Operations

        IPackageHandlingToken PrepareForUsage(PackageInfo packageInfo);
        void Release(IPackageHandlingToken packageHandlingToken);

        #endregion
    }

    public interface IPackageHandlingToken
    {
        #region Operations

        IEnumerable<ParameterValueInfo> GetPackageRelatedParameterValues();

        #endregion
    }
}
