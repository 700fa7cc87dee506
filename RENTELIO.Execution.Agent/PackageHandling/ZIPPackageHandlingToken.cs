/*
 * Token for an extracted ZIP package. SourceFilePath keeps the archive's path, while PackagePath
 * and TargetDirectoryPath both point at the randomly named extraction folder under the temp path.
 */
namespace RENTELIO.Execution.Agent.PackageHandling
{
	using System.IO;
	using RENTELIO.Execution.Support.PackageHandling;

	public class ZIPPackageHandlingToken : FileSystemBasedPackageHandlingToken
	{
		public string SourceFilePath { get; private set; }
		public string TargetDirectoryPath { get; private set; }

		public ZIPPackageHandlingToken(string tempPath, string packagePath, string targetDirectorySubpath)
			: base(tempPath, packagePath)
		{
			this.SourceFilePath = packagePath;

			this.TargetDirectoryPath = this.PackagePath = Path.Combine(this.TempPath, targetDirectorySubpath);
		}
	}
}
