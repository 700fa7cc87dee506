/*
 * Base for package handlers that work with the package as a file on disk. PrepareForUsage makes a
 * random folder under the system temp path. It writes the package bytes to a random file inside
 * that folder, then runs the subclass hook and returns the token. Release must later be called
 * with that same token. It runs the subclass release hook and then removes the file and folder.
 * The token carries the paths between the two calls.
 */
using System;
using System.IO;
using RENTELIO.Execution.Support.Information;

namespace RENTELIO.Execution.Support.PackageHandling
{
    public abstract class FileSystemBasedPackageHandlerBase<TPackageHandlingToken> : IPackageHandler
        where TPackageHandlingToken : FileSystemBasedPackageHandlingToken
    {
        /// <summary>
        /// Subclasses create their own token type from the temp folder and the package file path;
        /// the folder does not exist yet when this is called.
        /// </summary>
        protected abstract TPackageHandlingToken CreatePackageHandlingToken(string tempPath, string packagePath);
        /// <summary>
        /// Called after the package file is written, so the subclass can read or unpack it under
        /// the temp folder.
        /// </summary>
        protected abstract void InternalPrepareForUsage(PackageInfo packageInfo, TPackageHandlingToken packageHandlingToken);
        /// <summary>
        /// Called before the temp files are removed, so the subclass can still use them.
        /// </summary>
        protected abstract void InternalRelease(TPackageHandlingToken packageHandlingToken);

        public IPackageHandlingToken PrepareForUsage(PackageInfo packageInfo)
        {
            // Starts null so the catch block only deletes a folder once a path has been chosen.
            string tempPath = null;
            try
            {
                // The folder name and the file name are both random, so separate calls get
                // separate folders.
                tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                string packagePath = Path.Combine(tempPath, Path.GetRandomFileName());
                var packageHandlingToken = CreatePackageHandlingToken(tempPath, packagePath);
                CreateTempFolderAndSavePackage(packageInfo, packageHandlingToken);
                InternalPrepareForUsage(packageInfo, packageHandlingToken);
                return packageHandlingToken;
            }
            catch (Exception exception)
            {
                // Removes whatever was created before the failure, including anything the subclass
                // hook put in the folder, then wraps the error.
                if (tempPath != null && Directory.Exists(tempPath))
                    Directory.Delete(tempPath, true);
                throw new PackageHandlingException(exception);
            }
        }

        public void Release(IPackageHandlingToken packageHandlingToken)
        {
            // Rejects tokens made by a handler with a different token type.
            if (!(packageHandlingToken is TPackageHandlingToken))
            {
                throw new InvalidCastException(string.Format("{0} is not a valid instance of {1}", packageHandlingToken, typeof(TPackageHandlingToken)));
            }

            // The subclass cleanup runs first, while the package file and folder still exist.
            InternalRelease(packageHandlingToken as TPackageHandlingToken);
            RemoveTempFolderAndDeletePackage(packageHandlingToken as TPackageHandlingToken);
        }

        private void CreateTempFolderAndSavePackage(PackageInfo packageInfo, TPackageHandlingToken packageHandlingToken)
        {
            Directory.CreateDirectory(packageHandlingToken.TempPath);
            File.WriteAllBytes(packageHandlingToken.OriginalPackagePath, packageInfo.Content);
        }

        private void RemoveTempFolderAndDeletePackage(TPackageHandlingToken packageHandlingToken)
        {
            // Deletes the original written file, not PackagePath, which a subclass may have
            // changed; the recursive folder delete then removes everything else.
            File.Delete(packageHandlingToken.OriginalPackagePath);
            Directory.Delete(packageHandlingToken.TempPath, true);
        }
    }
}
