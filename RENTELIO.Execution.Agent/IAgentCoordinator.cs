/*
 * Lifecycle control plus one dispatch entry point for each location script kind: activation,
 * deactivation and deployment.
 */
namespace RENTELIO.Execution.Agent
{
	using RENTELIO.Execution.Support.Scripting;

	public interface IAgentCoordinator
	{
		void Start();

		void Stop();

		bool IsStarted { get; }

		void Dispatch(LocationActivationScript script);

		void Dispatch(LocationDeactivationScript script);

		void Dispatch(LocationDeploymentScript script);
	}
}
