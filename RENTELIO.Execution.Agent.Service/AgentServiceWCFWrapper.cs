/*
 * Exposes the agent service operations by forwarding each incoming deactivation, deployment or
 * activation script to a coordinator that the Nails object factory supplies when the wrapper is
 * built.
 */
using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.Scripting;
using NailsFramework;


namespace RENTELIO.Execution.Agent.Service
{
	internal class AgentServiceWCFWrapper : IAgentService
	{
		private IAgentCoordinator coordinator;

		public AgentServiceWCFWrapper()
		{
			// Resolved once per wrapper instance, and every operation below reuses it.
			coordinator = Nails.ObjectFactory.GetObject<IAgentCoordinator>();
		}


		#region IAgentService Members

		public void StartDeactivation(LocationDeactivationScript script)
		{
			coordinator.Dispatch(script);
		}

		public void StartDeployment(LocationDeploymentScript script)
		{
			coordinator.Dispatch(script);
		}

		public void StartActivation(LocationActivationScript script)
		{
			coordinator.Dispatch(script);
		}

		#endregion
	}
}
