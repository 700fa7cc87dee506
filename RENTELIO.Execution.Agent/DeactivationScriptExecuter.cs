/*
 * Carries out a location deactivation script: for each step the base run calls ExecuteStep, which
 * logs the start, gets a handler for the step's template type from the template handler factory,
 * runs the template on the step's target servers, and logs the end. When the run ends, the
 * collected log and the error flag are sent to the controller service through a proxy made by the
 * factory. The factory gets the proxy back for disposal in every case.
 */
namespace RENTELIO.Execution.Agent
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using RENTELIO.Execution.Support.Contracts;
	using RENTELIO.Execution.Support.Information;
	using RENTELIO.Execution.Support.Scripting;
	using RENTELIO.Execution.Support.TemplateHandling;

	internal class DeactivationScriptExecuter : BaseScriptExecuter<LocationDeactivationScript, DeactivationScriptStep>
	{
		public DeactivationScriptExecuter(LocationDeactivationScript script)
			: base(script)
		{ }

		protected override void ExecuteStep(DeactivationScriptStep step, StringBuilder detailsBuilder)
		{
			this.AppendMessage(detailsBuilder, "Started deactivation of Component: {0}", step.Component.Name);

			var templateHandler = TemplateHandlerFactory.Instance.CreateTemplateHandler(step.Template.Type);
			// The step's own values travel with the general extra values, followed by the
			// component name.
			templateHandler.ExecuteTemplate(step.Template, step.ParameterValues, this.GetGeneralAdditionalParameterValues().Concat(this.GetSpecificAdditionalParameterValues(step)), step.TargetServers, detailsBuilder);

			this.AppendMessage(detailsBuilder, "Ended deactivation of Component: {0}", step.Component.Name);
		}

		private IEnumerable<ParameterValueInfo> GetSpecificAdditionalParameterValues(DeactivationScriptStep step)
		{
			var additionalParameterValues = new List<ParameterValueInfo>();

			additionalParameterValues.Add(ParameterValueInfo.CreateAdditionalParameterValue(ParameterValueInfo.ReservedParameterNames.ComponentName, step.Component.Name));

			return additionalParameterValues;
		}

		protected override void OnExecutionStarted(LocationDeactivationScript script, StringBuilder detailsBuilder)
		{
			this.AppendMessage(detailsBuilder, "Started Deactivation");
		}

		protected override void OnExecutionEnded(LocationDeactivationScript script, string details, bool error)
		{
			IControllerService controllerService = this.ControllerServiceProxyFactory.Create();

			try
			{
				controllerService.NotifyDeactivationCompleted(script.DeploymentUniqueIdentifier, script.LocationId, details, error);
			}
			catch (Exception ex)
			{
				// Failures reaching the controller go to NotifyControllerCommunicationError
				// instead of ending the run's task with an exception.
				this.NotifyControllerCommunicationError(ex);
			}
			finally
			{
				this.ControllerServiceProxyFactory.Dispose(controllerService);
			}
		}
	}

}
