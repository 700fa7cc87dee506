/*
 * Holds one deactivation step per component, in the order given to the constructor, and derives
 * per-location scripts from that master list. CreateLocationSpecific keeps the steps whose
 * component is in the location's list and clones them, so each location gets its own step objects.
 * It then sets each clone's target servers to the enabled servers at that location that hold the
 * component's required role in the target environment.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Execution.Support.Information;
using RENTELIO.Execution.Support.Scripting;

namespace RENTELIO.Execution.Controller.Support
{
	internal class MasterDeactivationScript
	{
		public MasterDeactivationScript(Guid deploymentUniqueIdentifier, IRelease release, IEnumerable<IComponent> components, IEnvironment targetEnvironment)
		{
			DeploymentUniqueIdentifier = deploymentUniqueIdentifier;
			Release = release;
			TargetEnvironment = targetEnvironment;
			Steps = components.Select(x => new DeactivationScriptStep(x, targetEnvironment)).ToArray();
		}

		public IRelease Release { get; private set; }

		public IEnvironment TargetEnvironment { get; private set; }

		public Guid DeploymentUniqueIdentifier { get; private set; }

		/// <summary>
		/// The public setter lets callers replace the steps, which changes what later location
		/// scripts contain.
		/// </summary>
		public IEnumerable<DeactivationScriptStep> Steps { get; set; }

		public LocationDeactivationScript CreateLocationSpecific(ILocation location, IEnumerable<IComponent> includedComponents)
		{
			// Filtering the master steps by Id keeps the master order, not the order of
			// includedComponents.
			int[] includedComponentIds = includedComponents.Select(x => x.Id).ToArray();
			LocationDeactivationScript locationDeactivationScript = new LocationDeactivationScript(
				DeploymentUniqueIdentifier,
				Release,
				location,
				Steps.Where(x => includedComponentIds.Contains(x.Component.Id)).Select(x => x.Clone()).ToArray());
			
			foreach (var step in locationDeactivationScript.Steps)
			{
				// The filter above ensures a matching component exists, so First finds one.
				IComponent component = includedComponents.First(x => x.Id == step.Component.Id);
				IEnumerable<IServer> suitableServersInLocation = location.Servers
					.Where(x => x.Enabled && x.Assignments.Count(y => y.ServerRole.Id == component.RequiredServerRole.Id && y.Environment.Id == TargetEnvironment.Id) > 0);
				
				step.TargetServers = suitableServersInLocation.Select(x => new ServerInfo(x)).ToArray();
			}

			return locationDeactivationScript;
		}
	}
}
