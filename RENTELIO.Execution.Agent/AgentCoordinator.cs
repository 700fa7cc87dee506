/*
 * Queues script executers and runs each one on its own task. Start creates the queue and a
 * consumer task, then blocks until the consumer signals that it is running. Each Dispatch overload
 * wraps its script in the matching executer and queues it, and throws when the coordinator is not
 * started. Stop closes the queue, waits up to five minutes for the consumer, and disposes the
 * queue and the start signal.
 */
namespace RENTELIO.Execution.Agent
{
	using System;
	using System.Collections.Concurrent;
	using System.Threading;
	using System.Threading.Tasks;
	using RENTELIO.Execution.Agent.Exceptions;
	using RENTELIO.Execution.Support.Scripting;
	using NailsFramework.IoC;
	using NailsFramework.Logging;

	/// <summary>
	/// Registered with the NailsFramework container as one shared instance.
	/// </summary>
	[Lemming(Singleton = true)]
	public class AgentCoordinator : IAgentCoordinator
	{
		#region Fields

		private static readonly TimeSpan TaskWaitTimeout = new TimeSpan(0, 5, 0);

		private BlockingCollection<IScriptExecuter> dispatchQueue;
		private Task mainTask;
		private ManualResetEvent synchronizer;

		#endregion

		#region -- IAgentCoordinator Members -------------------------------------------------------

		public AgentCoordinator()
		{
		}


		public void Start()
		{
			if(!this.IsStarted)
			{
				this.synchronizer = new ManualResetEvent(false);

				this.dispatchQueue = new BlockingCollection<IScriptExecuter>();

				this.mainTask = Task.Factory.StartNew(this.ProcessScriptExecutionRequests);
				// Blocks until the consumer has set the event, so the task is Running and
				// IsStarted is true when Start returns. Without this wait, a Dispatch right after
				// Start could throw.
				this.synchronizer.WaitOne();
			}
		}

		public void Stop()
		{
			if (this.IsStarted)
			{
				this.dispatchQueue.CompleteAdding();

				if (this.mainTask.Wait(TaskWaitTimeout))
					this.mainTask.Dispose();
				this.mainTask = null;

				this.dispatchQueue.Dispose();
				this.dispatchQueue = null;

				this.synchronizer.Dispose();
				this.synchronizer = null;
			}
		}

		public bool IsStarted
		{
			get { return this.mainTask != null && this.mainTask.Status == TaskStatus.Running; }
		}

		public void Dispatch(LocationActivationScript script)
		{
			if (!this.IsStarted)
			{
				throw new AgentCoordinatorNotStartedException("Dispatch Activation");
			}

			this.dispatchQueue.Add(new ActivationScriptExecuter(script));
		}

		public void Dispatch(LocationDeactivationScript script)
		{
			if(!this.IsStarted)
			{
				throw new AgentCoordinatorNotStartedException("Dispatch Deactivation");
			}

			this.dispatchQueue.Add(new DeactivationScriptExecuter(script));
		}

		public void Dispatch(LocationDeploymentScript script)
		{
			if (!this.IsStarted)
			{
				throw new AgentCoordinatorNotStartedException("Dispatch Deployment");
			}

			this.dispatchQueue.Add(new DeploymentScriptExecuter(script));
		}

		#endregion

		#region -- Implementation members ----------------------------------------------------------

		private void ProcessScriptExecutionRequests()
		{
			this.synchronizer.Set();

			foreach (IScriptExecuter scriptExecuter in this.dispatchQueue.GetConsumingEnumerable())
			{
				// Attached to the consumer task, so that task completes only after the scripts it
				// started have finished; Stop's timed wait therefore covers them too.
				Task.Factory.StartNew(scriptExecuter.Execute, TaskCreationOptions.AttachedToParent);
			}
		}

		#endregion
	}
}
