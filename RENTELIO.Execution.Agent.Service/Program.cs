/*
 * Starts the agent as a Windows service after shared setup. Nails is configured first so that its
 * container can resolve types such as the coordinator. Handler types named in the configuration
 * are then registered with the package and template factories. ServiceBase.Run blocks until the
 * service stops, so all setup must finish before it.
 */
using System.ServiceProcess;
using RENTELIO.Execution.Agent.Service.Configuration;
using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.PackageHandling;
using RENTELIO.Execution.Support.PackageHandling.Configuration;
using RENTELIO.Execution.Support.TemplateHandling;
using RENTELIO.Execution.Support.TemplateHandling.Configuration;
using NailsFramework;


namespace RENTELIO.Execution.Agent.Service
{
	internal static class Program
	{
		private static void Main()
		{
			ConfigureNails();
			ConfigurePackageHandlers();
			ConfigureTemplateHandlers();

			ServiceBase[] servicesToRun = new ServiceBase[]
											{
												new AgentWindowsService()
											};
			ServiceBase.Run(servicesToRun);
		}

		private static void ConfigureNails()
		{
			// Persistence and the user interface use Nails' null implementations, Unity is the
			// container and log4net the logger, and the three listed assemblies are inspected for
			// types to register.
			Nails.Configure()
				.Persistence.DataMapper<NailsFramework.Persistence.NullDataMapper>()
				.UserInterface.Platform<NailsFramework.UserInterface.NullUIPlatform>()
				.IoC.Container<NailsFramework.IoC.Unity>()
				.Logging.Logger<NailsFramework.Logging.Log4net>()
				.InspectAssemblyOf<IAgentCoordinator>()
				.InspectAssemblyOf<AgentServiceWCFWrapper>()
				.InspectAssemblyOf<IAgentService>()
				.Initialize();
		}

		private static void ConfigurePackageHandlers()
		{
			foreach (PackageHandlerElement handlerElement in ApplicationConfiguration.PackageHandlingConfiguration.Handlers)
			{
				PackageHandlerFactory.Instance.RegisterPackageHandlerType(handlerElement.PackageTypeName, handlerElement.HandlerType);
			}
		}

		private static void ConfigureTemplateHandlers()
		{
			foreach (TemplateHandlerElement handlerElement in ApplicationConfiguration.TemplateHandlingConfiguration.Handlers)
			{
				TemplateHandlerFactory.Instance.RegisterTemplateHandlerType(handlerElement.TemplateTypeName, handlerElement.HandlerType);
			}
		}
	}
}
