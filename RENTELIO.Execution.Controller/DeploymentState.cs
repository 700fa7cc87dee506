/*
 * Builds per-location activation, deactivation and deployment scripts for one deployment, then
 * counts completions down as locations report back. The constructor first resolves the affected
 * versions and maps each location to the components it hosts. It then builds master scripts and
 * slices them per location, and each pending counter starts at the number of locations in its map.
 * The Notify methods decrement the matching counter under a lock on the instance, record each
 * failing location once, and return the remaining count. Successful is true only when no error of
 * any kind was recorded.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Execution.Support.Scripting;

using RENTELIO.Execution.Controller.Support;

namespace RENTELIO.Execution.Controller
{
	internal class DeploymentState : IDeploymentState
	{
		#region IDeploymentState implementation

		/// <summary>
		/// Ids of locations that reported at least one error, with no duplicates; changed only
		/// inside the Notify locks.
		/// </summary>
		private List<int> locationsWithErrors;

		public IEnumerable<LocationActivationScript> ActivationScripts { get; private set; }

		public IEnumerable<LocationDeactivationScript> DeactivationScripts { get; private set; }

		public IEnumerable<LocationDeploymentScript> DeploymentScripts { get; private set; }

		/// <summary>
		/// Hands out the live list, so readers also see locations added after the call.
		/// </summary>
		public IEnumerable<Int32> LocationsWithErrors
		{
			get
			{
				return locationsWithErrors;
			}
		}

		public Int32 PendingActivations { get; private set; }

		public Int32 PendingDeactivations { get; private set; }

		public Int32 PendingDeployments { get; private set; }

		public Guid DeploymentUniqueIdentifier { get; private set; }

		public Int32 ActivationErrors { get; private set; }

		public Int32 DeactivationErrors { get; private set; }

		public Int32 DeploymentErrors { get; private set; }

		#endregion

		public DeploymentState(Guid deploymentUniqueIdentifier, IRelease release, IEnvironment targetEnvironment)
		{
			// Prepare deployment unique identifier
			DeploymentUniqueIdentifier = deploymentUniqueIdentifier;

			// Resolve all affected versions (from environment included in release, and all dependencies of such versions from environment, that are included in release)
			IEnumerable<IVersion> affectedVersions = new AffectedVersionsResolver(release, targetEnvironment).GetAffectedVersions();

			// Create maps, representing what needs to be activated/deactivated (active components in environment, new components in release) and deployed (new components in release) on which location
			IDictionary<ILocation, List<IComponent>> affectedComponentLocationsMap = ResolveLocationsComponentsMap(affectedVersions, targetEnvironment);
			// Deployment covers only the release's own versions. Activation and deactivation also
			// cover active versions pulled in through dependencies, so this map can hold fewer
			// locations than the affected map.
			IDictionary<ILocation, List<IComponent>> newReleaseLocationsMap = ResolveLocationsComponentsMap(release.Versions, targetEnvironment);

			// Create deployment scripts
			ComponentDependencyResolver dependencyResolver = new ComponentDependencyResolver(affectedVersions);

			MasterDeactivationScript deactivationScript = new MasterDeactivationScript(
				DeploymentUniqueIdentifier,
				release,
				dependencyResolver.GetDeactivationSequence(),
				targetEnvironment);
		
			// Deployment steps are ordered by component name, while the other two scripts use the
			// resolver's dependency sequences.
			MasterDeploymentScript deploymentScript = new MasterDeploymentScript(
				DeploymentUniqueIdentifier,
				release,
				release.Versions.OrderBy(x => x.Component.Name),
				targetEnvironment);

			MasterActivationScript activationScript = new MasterActivationScript(
				DeploymentUniqueIdentifier,
				release,
				dependencyResolver.GetActivationSequence(),
				targetEnvironment);

			List<LocationActivationScript> locationActivationScripts = new List<LocationActivationScript>();
			List<LocationDeactivationScript> locationDeactivationScripts = new List<LocationDeactivationScript>();
			List<LocationDeploymentScript> locationDeploymentScripts = new List<LocationDeploymentScript>();
			// Activation and deactivation share one location map, so each affected location gets
			// exactly one script of each kind.
			foreach (KeyValuePair<ILocation, List<IComponent>> pair in affectedComponentLocationsMap)
			{
				locationActivationScripts.Add(activationScript.CreateLocationSpecific(pair.Key, pair.Value));
				locationDeactivationScripts.Add(deactivationScript.CreateLocationSpecific(pair.Key, pair.Value));
			}
			foreach (KeyValuePair<ILocation, List<IComponent>> pair in newReleaseLocationsMap)
			{
				locationDeploymentScripts.Add(deploymentScript.CreateLocationSpecific(pair.Key, pair.Value));
			}
			ActivationScripts = locationActivationScripts;
			DeactivationScripts = locationDeactivationScripts;
			DeploymentScripts = locationDeploymentScripts;

			// Create deployment state
			PendingActivations = PendingDeactivations = affectedComponentLocationsMap.Count;
			PendingDeployments = newReleaseLocationsMap.Count;

			locationsWithErrors = new List<int>();
		}

		/// <summary>
		/// Maps each location to the involved components whose required server role is assigned, in
		/// the target environment, to a server at that location.
		/// </summary>
		private IDictionary<ILocation, List<IComponent>> ResolveLocationsComponentsMap(IEnumerable<IVersion> involvedVersions, IEnvironment targetEnvironment)
		{
			IEnumerable<IComponent> involvedComponents = involvedVersions.Select(x => x.Component);
			// Distinct and the Contains below both rely on the role objects' own equality.
			List<IServerRole> requiredServerRoles = involvedComponents.Select(x => x.RequiredServerRole).Distinct().ToList();

			IEnumerable<IServer> targetServers = targetEnvironment.Assignments
				.Where(x => requiredServerRoles.Contains(x.ServerRole))
				.Select(x => x.Server);

			Dictionary<ILocation, List<IComponent>> locationsMap = new Dictionary<ILocation, List<IComponent>>();
			foreach (IServer server in targetServers)
			{
				if (!locationsMap.ContainsKey(server.Location))
				{
					locationsMap.Add(server.Location, new List<IComponent>());
				}
				// Every role the server holds in the target environment is checked; roles that no
				// involved component needs add nothing.
				foreach (IServerRole serverRole in server.Assignments.Where(x => x.Environment.Equals(targetEnvironment)).Select(x => x.ServerRole))
				{
					locationsMap[server.Location].AddRange(involvedComponents.Where(x => x.RequiredServerRole.Equals(serverRole)).Distinct());
				}
			}
			return locationsMap;
		}

		public Int32 NotifyActivationCompleted(Int32 locationId, bool error)
		{
			Int32 result;
			// The lock makes the decrement and the error bookkeeping one step for concurrent
			// callers; the other Notify methods take the same lock.
			lock (this)
			{
				// The count is captured inside the lock, so each caller gets a distinct value. For
				// example, with 2 pending, the first caller gets 1 and the second gets 0.
				result = PendingActivations = PendingActivations - 1;
				if (error)
				{
					AddLocationWithError(locationId);
					ActivationErrors += 1;
				}
			}
			return result;
		}

		public Int32 NotifyDeactivationCompleted(Int32 locationId, bool error)
		{
			Int32 result;
			lock (this)
			{
				result = PendingDeactivations = PendingDeactivations - 1;
				if (error)
				{
					AddLocationWithError(locationId);
					DeactivationErrors += 1;
				}
			}
			return result;
		}

		public Int32 NotifyDeploymentCompleted(Int32 locationId, bool error)
		{
			Int32 result;
			lock (this)
			{
				result = PendingDeployments = PendingDeployments - 1;
				if (error)
				{
					AddLocationWithError(locationId);
					DeploymentErrors += 1;
				}
			}
			return result;
		}

		public bool Successful
		{
			get
			{
				// Pending work does not affect this, so it is also true before any notification
				// arrives.
				return ActivationErrors + DeactivationErrors + DeploymentErrors == 0;
			}
		}

		private void AddLocationWithError(int locationId)
		{
			if (!locationsWithErrors.Contains(locationId))
			{
				locationsWithErrors.Add(locationId);
			}
		}

		/// <summary>
		/// Checks the list shared by all three phases, so a failure in any phase counts.
		/// </summary>
		public bool LocationHasErrors(int locationId)
		{
			return locationsWithErrors.Contains(locationId);
		}
	}
}
