/*
 * Process-wide singleton mapping each deployment's Guid to its state. Add ignores a state whose
 * identifier is already present, Remove ignores unknown ones, and Get returns null when nothing is
 * registered.
 */
using System;

using System.Collections.Generic;

namespace RENTELIO.Execution.Controller
{
	internal sealed class DeploymentStateRepository
	{
		public static readonly DeploymentStateRepository Instance = new DeploymentStateRepository();

		private IDictionary<Guid, IDeploymentState> deploymentStateMap;

		private DeploymentStateRepository()
		{
			deploymentStateMap = new Dictionary<Guid, IDeploymentState>();
		}

		public void Add(IDeploymentState deploymentState)
		{
			// The first state stored under an identifier wins; a later one with the same Guid is
			// dropped silently.
			if (!deploymentStateMap.ContainsKey(deploymentState.DeploymentUniqueIdentifier))
			{
				deploymentStateMap.Add(deploymentState.DeploymentUniqueIdentifier, deploymentState);
			}
		}

		public void Remove(IDeploymentState deploymentState)
		{
			if (deploymentStateMap.ContainsKey(deploymentState.DeploymentUniqueIdentifier))
			{
				deploymentStateMap.Remove(deploymentState.DeploymentUniqueIdentifier);
			}
		}

		public IDeploymentState Get(Guid deploymentUniqueIdentifier)
		{
			IDeploymentState result = null;
			if (deploymentStateMap.ContainsKey(deploymentUniqueIdentifier))
			{
				result = deploymentStateMap[deploymentUniqueIdentifier];
			}
			return result;
		}

		public Int32 Count
		{
			get
			{
				return deploymentStateMap.Count;
			}
		}
	}
}
