/*
 * Unpacks a ZIP package during preparation into a folder with a random name under the temp path,
 * and deletes that folder on release. Entries are read one after another from the archive stream
 * and copied out through a 4096-byte buffer that all files share.
 */
namespace RENTELIO.Execution.Agent.PackageHandling
{
	using System.IO;
	using RENTELIO.Execution.Support.PackageHandling;
	using ICSharpCode.SharpZipLib.Zip;
	using RENTELIO.Execution.Support.Information;

	public class ZIPPackageHandler : FileSystemBasedPackageHandlerBase<ZIPPackageHandlingToken>
	{
		private const int BufferSize = 4096;

		protected override ZIPPackageHandlingToken CreatePackageHandlingToken(string tempPath, string packagePath)
		{
			return new ZIPPackageHandlingToken(tempPath, packagePath, Path.GetRandomFileName());
		}

		protected override void InternalPrepareForUsage(PackageInfo packageInfo, ZIPPackageHandlingToken packageHandlingToken)
		{
			string targetDirectoryPath = packageHandlingToken.TargetDirectoryPath;
			var buffer = new byte[BufferSize];

			Directory.CreateDirectory(targetDirectoryPath);

			using(var sourceFileStream = File.Open(packageHandlingToken.SourceFilePath, FileMode.Open))
			using(var zipInputStream = new ZipInputStream(sourceFileStream))
			{
				ZipEntry entry = null;
				while((entry = zipInputStream.GetNextEntry()) != null)
				{
					// Entry names carry the archive's relative paths, so nested entries land in
					// matching subfolders of the target folder.
					string entryFilePath = Path.Combine(targetDirectoryPath, entry.Name);
					string entryDirectoryPath = Path.GetDirectoryName(entryFilePath);
					string entryFileName = Path.GetFileName(entryFilePath);

					// create directory
					if(!Directory.Exists(entryDirectoryPath))
					{
						Directory.CreateDirectory(entryDirectoryPath);
					}

					// extract to files
					if (!string.IsNullOrEmpty(entryFileName))
					{
						using (var entryFileStream = File.Create(entryFilePath))
						{
							int read = 0;

							// Read returns only the bytes of the current entry and yields 0 at its
							// end, which ends the copy for that file.
							while ((read = zipInputStream.Read(buffer, 0, BufferSize)) > 0)
							{
								entryFileStream.Write(buffer, 0, read);
							}

							entryFileStream.Flush();
							entryFileStream.Close();
						}
					}
				}

				zipInputStream.Close();
				sourceFileStream.Close();
			}
		}

		protected override void InternalRelease(ZIPPackageHandlingToken packageHandlingToken)
		{
			// The delete is recursive, so every extracted file and subfolder goes with the folder.
			Directory.Delete(packageHandlingToken.TargetDirectoryPath, true);
		}
	}
}
