/*
 * Runs a batch-file template in its own folder. PrepareTemplate makes a randomly named folder
 * under the system temp path and writes the batch file there. ExecuteTemplate runs that file
 * through cmd.exe and sends its output and errors to files, and ReleaseTemplate deletes the
 * folder. The paths live in instance fields set by PrepareTemplate, so a handler serves one
 * template run at a time, and the three calls must come in that order.
 */
namespace RENTELIO.Execution.Agent.TemplateHandling
{
	using System.Collections.Generic;
	using RENTELIO.Execution.Support.Information;
	using RENTELIO.Execution.Support.TemplateHandling;
	using System;
	using System.IO;
	using System.Diagnostics;
	using System.Text;

	public class BATTemplateHandler : TemplateHandlerBase
	{
		#region Constants and Fields

		private const string StandardErrorFile = "StandardError.txt";

		private const string StandardOutputFile = "StandardOutput.txt";

		private string workingPath;

		private string batchFilePath;

		private string standardOutputPath;

		private string standardErrorPath;

		#endregion

		protected override void PrepareTemplate(TemplateInfo template, IEnumerable<ParameterValueInfo> parameterValues, StringBuilder detailsBuilder)
		{
			this.workingPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			this.batchFilePath = Path.Combine(this.workingPath, Path.ChangeExtension(Path.GetRandomFileName(), ".bat"));
			this.standardOutputPath = Path.Combine(this.workingPath, StandardOutputFile);
			this.standardErrorPath = Path.Combine(this.workingPath, StandardErrorFile);

			Directory.CreateDirectory(this.workingPath);

			var batchTemplateFileWriter = new BATTemplateFileWriter(template.Content, parameterValues);
			batchTemplateFileWriter.WriteTo(this.batchFilePath);
		}

		protected override void ExecuteTemplate(TemplateInfo template, IEnumerable<ParameterValueInfo> parameterValues, StringBuilder detailsBuilder)
		{
			StreamReader errorReader = null;
			StreamReader outputReader = null;

			try
			{
				// The redirect targets are bare file names, resolved against the working folder
				// set just below, which is where standardOutputPath and standardErrorPath look for
				// them.
				var startInfo = new ProcessStartInfo("cmd.exe", string.Format("/C \"{0}\" 1>{1} 2>{2}", this.batchFilePath, StandardOutputFile, StandardErrorFile));
				startInfo.CreateNoWindow = true;
				startInfo.WorkingDirectory = this.workingPath;

				Process process = Process.Start(startInfo);
				process.WaitForExit();

				outputReader = new StreamReader(this.standardOutputPath);
				errorReader = new StreamReader(this.standardErrorPath);

				// Any text on standard error counts as a failure, even when the exit code is 0.
				if(process.ExitCode != 0 || !errorReader.EndOfStream)
				{
					throw new ApplicationException(string.Format("The BAT Template execution failed.\r\nExit Code: {0}\r\n\r\n\r\n\r\nError:\r\n\r\n{1}\r\n\r\n\r\nOutput:\r\n\r\n{2}", process.ExitCode, errorReader.ReadToEnd(), outputReader.ReadToEnd()));
				}

				detailsBuilder.AppendLine().AppendLine("BAT Execution ended").AppendLine("Output:").AppendLine(outputReader.ReadToEnd()).AppendLine().AppendLine();
			}
			catch (Exception ex)
			{
				// Every failure, including the one thrown above, reaches the caller as a
				// TemplateHandlingException that wraps the original.
				throw new TemplateHandlingException(ex);
			}
			finally
			{
				if(outputReader != null)
				{
					outputReader.Dispose();
				}

				if(errorReader != null)
				{
					errorReader.Dispose();
				}
			}
		}

		protected override void ReleaseTemplate(TemplateInfo template, StringBuilder detailsBuilder)
		{
			if(File.Exists(this.batchFilePath))
			{
				File.Delete(this.batchFilePath);
			}

			if (Directory.Exists(this.workingPath))
			{
				// The recursive delete also removes the output and error files.
				Directory.Delete(this.workingPath, true);
			}
		}
	}
}
