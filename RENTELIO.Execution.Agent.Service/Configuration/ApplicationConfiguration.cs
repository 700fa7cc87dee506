/*
 * Reads the agent's settings from the application configuration file once, in the static
 * constructor on first access: two appSettings strings and two custom sections that list package
 * and template handler types.
 */
using System.Configuration;
using RENTELIO.Execution.Support.PackageHandling.Configuration;
using RENTELIO.Execution.Support.TemplateHandling.Configuration;


namespace RENTELIO.Execution.Agent.Service.Configuration
{
	internal static class ApplicationConfiguration
	{
		public static string AgentServiceHostingUrl { get; private set; }
		public static string ControllerAddress { get; private set; }
		public static PackageHandlingSection PackageHandlingConfiguration { get; private set; }
		public static TemplateHandlingSection TemplateHandlingConfiguration { get; private set; }

		static ApplicationConfiguration()
		{
			AgentServiceHostingUrl = ConfigurationManager.AppSettings["agentServiceHostingUrl"];
			ControllerAddress = ConfigurationManager.AppSettings["controllerAddress"];
			// GetSection returns null when the section is absent, and the cast throws if the
			// section is declared with another type.
			PackageHandlingConfiguration = (PackageHandlingSection)ConfigurationManager.GetSection("packageHandling");
			TemplateHandlingConfiguration = (TemplateHandlingSection)ConfigurationManager.GetSection("templateHandling");
		}
	}
}
