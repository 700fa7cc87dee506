/*
 * Token that records where a file-based handler put a package: the temp folder, the written
 * package file, and the path to report to scripts.
 */
using System.Collections.Generic;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.PackageHandling
{
    public class FileSystemBasedPackageHandlingToken : IPackageHandlingToken
    {
        public FileSystemBasedPackageHandlingToken(string tempPath, string packagePath)
        {
            TempPath = tempPath;
            // PackagePath starts equal to the written file; subclasses can point it elsewhere
            // through its protected setter, while OriginalPackagePath keeps the file that must be
            // deleted.
            PackagePath = OriginalPackagePath = packagePath;
        }
        public string TempPath { get; private set; }
        public string PackagePath { get; protected set; }
        public string OriginalPackagePath { get; private set; }
        /// <summary>
        /// Returns a single additional parameter value, under the reserved package-path name,
        /// holding the current PackagePath.
        /// </summary>
        public IEnumerable<ParameterValueInfo> GetPackageRelatedParameterValues()
        {
            return new[] { ParameterValueInfo.CreateAdditionalParameterValue(ParameterValueInfo.ReservedParameterNames.PackagePath, PackagePath) };
        }
    }
}
