/*
 * Thrown on Dispatch before Start. The message embeds the operation name, such as "Dispatch
 * Deployment".
 */
namespace RENTELIO.Execution.Agent.Exceptions
{
	using System;
	using RENTELIO.Support.Exceptions;

	[Serializable]
	public class AgentCoordinatorNotStartedException : BaseException
	{
		public AgentCoordinatorNotStartedException(string operation)
			: base(string.Format("Unable to {0} as the Agent Coordinator is not started yet.", operation))
		{ }
	}
}
