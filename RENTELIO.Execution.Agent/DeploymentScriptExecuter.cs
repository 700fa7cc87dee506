/*
 * Carries out a location deployment script. For each step, a handler chosen by package type makes
 * the package ready, and the template then runs against the step's target servers. It gets extra
 * values for the component, version and package comment, plus whatever the package token supplies.
 * The package is released even when the template throws. At the end, the log and the error flag
 * are sent to the controller service through a proxy, which is disposed in every case.
 */
namespace RENTELIO.Execution.Agent
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using RENTELIO.Execution.Support.PackageHandling;
	using RENTELIO.Execution.Support.Scripting;
	using RENTELIO.Execution.Support.TemplateHandling;
	using System;
	using RENTELIO.Execution.Support.Contracts;
	using RENTELIO.Execution.Support.Information;

	internal class DeploymentScriptExecuter : BaseScriptExecuter<LocationDeploymentScript, DeploymentScriptStep>
	{
		public DeploymentScriptExecuter(LocationDeploymentScript script)
			: base(script)
		{ }

		protected override void ExecuteStep(DeploymentScriptStep step, StringBuilder detailsBuilder)
		{
			this.AppendMessage(detailsBuilder, "Started deployment of Component: {0}, Version: {1}, Package: {2}", step.Version.Component.Name, step.Version.Name, step.Package.Comment);

			var packageHandler = PackageHandlerFactory.Instance.CreatePackageHandler(step.Package.Type);
			// The token returned here must be handed back to the same handler's Release once the
			// template is done with the package.
			var packageHandlingToken = packageHandler.PrepareForUsage(step.Package);
			try
			{
				var templateHandler = TemplateHandlerFactory.Instance.CreateTemplateHandler(step.Template.Type);
				// Extra values are ordered as general values, then component, version and package
				// comment, then the values derived from the prepared package's token.
				templateHandler.ExecuteTemplate(step.Template, step.ParameterValues, this.GetGeneralAdditionalParameterValues().Concat(this.GetSpecificAdditionalParameterValues(step).Concat(packageHandlingToken.GetPackageRelatedParameterValues())), step.TargetServers, detailsBuilder);
			}
			finally
			{
				// Runs whether or not the template fails, so prepared package files do not outlive
				// the step; any exception still propagates to the base loop, which marks the run
				// as failed.
				packageHandler.Release(packageHandlingToken);
			}

			this.AppendMessage(detailsBuilder, "Ended deployment of Component: {0}, Version: {1}, Package: {2}", step.Version.Component.Name, step.Version.Name, step.Package.Comment);
		}

		private IEnumerable<ParameterValueInfo> GetSpecificAdditionalParameterValues(DeploymentScriptStep step)
		{
			var additionalParameterValues = new List<ParameterValueInfo>();

			additionalParameterValues.Add(ParameterValueInfo.CreateAdditionalParameterValue(ParameterValueInfo.ReservedParameterNames.ComponentName, step.Version.Component.Name));
			additionalParameterValues.Add(ParameterValueInfo.CreateAdditionalParameterValue(ParameterValueInfo.ReservedParameterNames.VersionName, step.Version.Name));
			additionalParameterValues.Add(ParameterValueInfo.CreateAdditionalParameterValue(ParameterValueInfo.ReservedParameterNames.PackageComment, step.Package.Comment));

			return additionalParameterValues;
		}

		protected override void OnExecutionStarted(LocationDeploymentScript script, StringBuilder detailsBuilder)
		{
			this.AppendMessage(detailsBuilder, "Started Deployment");
		}

		protected override void OnExecutionEnded(LocationDeploymentScript script, string details, bool error)
		{
			IControllerService controllerService = this.ControllerServiceProxyFactory.Create();

			try
			{
				controllerService.NotifyDeploymentCompleted(script.DeploymentUniqueIdentifier, script.LocationId, details, error);
			}
			catch(Exception ex)
			{
				// Communication failures are routed to NotifyControllerCommunicationError rather
				// than thrown out of the run's task.
				this.NotifyControllerCommunicationError(ex);
			}
			finally
			{
				this.ControllerServiceProxyFactory.Dispose(controllerService);
			}
		}
	}
}
