namespace RENTELIO.Execution.Agent
{
	using System;
	using System.Collections.Generic;
	using RENTELIO.Execution.Support.Information;
	using RENTELIO.Execution.Support.Scripting;
	using NailsFramework;

	internal abstract partial class BaseScriptExecuter<TScript, TScriptStep>
	{
		/// <summary>
		/// The release name is offered to every step's template, whatever the script kind.
		/// </summary>
		protected IEnumerable<ParameterValueInfo> GetGeneralAdditionalParameterValues()
		{
			var additionalParameterValues = new List<ParameterValueInfo>();

			additionalParameterValues.Add(ParameterValueInfo.CreateAdditionalParameterValue(ParameterValueInfo.ReservedParameterNames.ReleaseName, this.Script.Release.Name));

			return additionalParameterValues;
		}

		protected void NotifyControllerCommunicationError(Exception exception)
		{
			// The script kind comes from the generic type name, for example
			// LocationDeploymentScript.
			Nails.Log.Error(string.Format("Unable to notify the Controller the end of the {0} of deployment {1} in location {2}", typeof(TScript).Name, this.Script.DeploymentUniqueIdentifier, this.Script.LocationId), exception);
		}
	}
}
