/*
 * One queued unit of work, which the coordinator starts on its own task.
 */
namespace RENTELIO.Execution.Agent
{
	internal interface IScriptExecuter
	{
		void Execute();
	}
}
