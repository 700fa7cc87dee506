/*
 * Shared run loop for the script executers: Execute calls OnExecutionStarted, then ExecuteStep for
 * each step in order, then OnExecutionEnded with the text gathered in one builder and an error
 * flag. The first exception in a step stops the remaining steps, is written into the log with its
 * details, and sets the flag. OnExecutionStarted runs outside the try, so an exception there
 * leaves Execute without the end notice.
 */
namespace RENTELIO.Execution.Agent
{
	using System;
	using System.Text;
	using RENTELIO.Execution.Agent.Support;
	using RENTELIO.Execution.Support.Contracts;
	using RENTELIO.Execution.Support.Information;
	using RENTELIO.Execution.Support.Scripting;
	using RENTELIO.Support;
	using NailsFramework;

	internal abstract partial class BaseScriptExecuter<TScript, TScriptStep> : IScriptExecuter
		where TScript : IScript<TScriptStep>
		where TScriptStep : ScriptStep
	{
		public TScript Script { get; private set; }
		
		protected IControllerServiceProxyFactory ControllerServiceProxyFactory { get; private set; }

		protected BaseScriptExecuter(TScript script)
		{
			this.Script = script;
			this.ControllerServiceProxyFactory = Nails.ObjectFactory.GetObject<IControllerServiceProxyFactory>();
		}

		public void Execute()
		{
			var builder = new StringBuilder();
			bool error = false;

			// notify the start
			this.OnExecutionStarted(this.Script, builder);

			try
			{
				foreach (var step in this.Script.Steps)
				{
					this.ExecuteStep(step, builder);
				}
			}
			catch(Exception ex)
			{
				this.AppendMessage(builder, "Execution failed due to an unexpected exception");
				this.AppendMessage(builder, "Exception details {0}", ex.ToString());
				error = true;
			}

			// notify the end
			this.OnExecutionEnded(this.Script, builder.ToString(), error);
		}

		protected void AppendMessage(StringBuilder builder, string format, params object[] args)
		{
			// Each entry is a yyyy-MM-dd HH:mm:ss timestamp, a tab and the message on its own
			// line. The message is formatted first and then passed in as an argument, so braces in
			// the result are not read as placeholders again.
			builder.AppendFormat("{0:yyyy-MM-dd HH:mm:ss}\t{1}", ApplicationDateTime.Now, string.Format(format, args));
			builder.AppendLine();
		}

		protected abstract void ExecuteStep(TScriptStep step, StringBuilder detailsBuilder);

		protected abstract void OnExecutionStarted(TScript script, StringBuilder detailsBuilder);

		protected abstract void OnExecutionEnded(TScript script, string details, bool error);
	}
}
