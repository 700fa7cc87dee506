/*
 * Reads the packageRegistration and deploymentInitiation configuration sections and the
 * controllerServiceHostingUrl app setting, and exposes them as static properties whose setters are
 * private, for the service's startup code.
 */
using System.Configuration;
using RENTELIO.Execution.Support.DeploymentInitiation.Configuration;
using RENTELIO.Execution.Support.PackageRegistration.Configuration;

namespace RENTELIO.Execution.Controller.Service.Configuration
{
    internal static class ApplicationConfiguration
    {
        /// <summary>
        /// Runs once, on first access to any property; a section or key absent from the config file
        /// leaves its property null.
        /// </summary>
        static ApplicationConfiguration()
        {
            PackageRegistrationConfiguration = (PackageRegistrationSection)ConfigurationManager.GetSection("packageRegistration");
            DeploymentInitiationConfiguration = (DeploymentInitiationSection)ConfigurationManager.GetSection("deploymentInitiation");
            ControllerServiceHostingUrl = ConfigurationManager.AppSettings["controllerServiceHostingUrl"];
        }

        public static PackageRegistrationSection PackageRegistrationConfiguration { get; private set; }

        public static DeploymentInitiationSection DeploymentInitiationConfiguration { get; private set; }

        public static string ControllerServiceHostingUrl { get; private set; }
    }
}
