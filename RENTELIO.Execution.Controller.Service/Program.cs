/*
 * Runs the controller as a Windows service. It configures the Nails framework, builds the extra
 * package-registration and deployment-initiation services named in the config file, sets them up,
 * runs ControllerWindowsService until it stops, then tears the extra services down. The two
 * configurator lists are the state shared between those steps, so the instances that are set up
 * are the same ones torn down. Nails is configured first because objects resolved later, such as
 * the controller behind ControllerServiceWCFWrapper, come from its object factory.
 */
using System.Collections.Generic;
using System.ServiceProcess;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Persistence;
using RENTELIO.Execution.Controller.Service.Configuration;
using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.DeploymentInitiation;
using RENTELIO.Execution.Support.DeploymentInitiation.Configuration;
using RENTELIO.Execution.Support.PackageRegistration;
using RENTELIO.Execution.Support.PackageRegistration.Configuration;
using NailsFramework;
using NailsFramework.Config;
using NailsFramework.IoC;
using NailsFramework.Logging;
using NailsFramework.Persistence;
using NailsFramework.UnitOfWork;
using NailsFramework.UserInterface;

namespace RENTELIO.Execution.Controller.Service
{
    internal static class Program
    {
        /// <summary>
        /// Filled in ConfigureAdditionalServices in config element order, then read by both the
        /// SetUp and TearDown passes.
        /// </summary>
        private static List<IPackageRegistrationServiceConfigurator> packageRegistrationServiceConfigurators =
            new List<IPackageRegistrationServiceConfigurator>();

        private static List<IDeploymentInitiationServiceConfigurator> deploymentInitiationServiceConfigurators =
            new List<IDeploymentInitiationServiceConfigurator>();

        private static void Main()
        {
            ConfigureNails();
            ConfigureAdditionalServices();

            ServiceBase[] servicesToRun;
            servicesToRun = new ServiceBase[]
                            {
                                new ControllerWindowsService()
                            };

            // Extra services are set up after Nails and the service object exist, but before Run
            // starts the service.
            SetUpAdditionalServices();

            // Blocks until the service stops, so teardown happens only after the service has
            // ended.
            ServiceBase.Run(servicesToRun);

            // Teardown uses the same order as setup, package registration first, not the reverse.
            TearDownAdditionalServices();
        }

        private static void ConfigureNails()
        {
            // Uses Unity for IoC, NHibernate mapped by the domain's Configure method, log4net and
            // a null UI platform. It inspects the assemblies holding the three listed types and
            // applies UnitOfWorkBehavior to every inheritor of the controller, initiator and
            // registrator interfaces, with a connection-bound unit of work.
            Nails.Configure().IoC.Container<Unity>()
                .UnitOfWork.ConnectionBoundUnitOfWork(true)
                .Persistence.DataMapper<NHibernate>(RENTELIO.Domain.Persistence.Configuration.Configure)
                .UserInterface.Platform<NullUIPlatform>()
                .Logging.Logger<Log4net>()
                .InspectAssemblyOf<IComponent>()
                .InspectAssemblyOf<Controller>()
                .InspectAssemblyOf<IPackageRegistrator>()
                .Aspects
                    .ApplyBehavior<UnitOfWorkBehavior>()
                    .ToInheritorsOf<IControllerService>()
                .Aspects
                    .ApplyBehavior<UnitOfWorkBehavior>()
                    .ToInheritorsOf<IDeploymentInitiator>()
                .Aspects
                    .ApplyBehavior<UnitOfWorkBehavior>()
                    .ToInheritorsOf<IPackageRegistrator>()
                .Initialize(true);
        }

        private static void ConfigureAdditionalServices()
        {
            // Both sections must be present in the config file; a missing one leaves its property
            // null and this loop throws.
            foreach (PackageRegistrationServiceConfiguratorElement configuratorElement in ApplicationConfiguration.PackageRegistrationConfiguration.ServiceConfigurators)
            {
                packageRegistrationServiceConfigurators.Add(configuratorElement.GetConfigurator());
            }

            foreach (DeploymentInitiationServiceConfiguratorElement configuratorElement in ApplicationConfiguration.DeploymentInitiationConfiguration.ServiceConfigurators)
            {
                deploymentInitiationServiceConfigurators.Add(configuratorElement.GetConfigurator());
            }
        }

        private static void SetUpAdditionalServices()
        {
            foreach (IPackageRegistrationServiceConfigurator configurator in packageRegistrationServiceConfigurators)
            {
                configurator.SetUp();
            }

            foreach (IDeploymentInitiationServiceConfigurator configurator in deploymentInitiationServiceConfigurators)
            {
                configurator.SetUp();
            }
        }

        private static void TearDownAdditionalServices()
        {
            foreach (IPackageRegistrationServiceConfigurator configurator in packageRegistrationServiceConfigurators)
            {
                configurator.TearDown();
            }

            foreach (IDeploymentInitiationServiceConfigurator configurator in deploymentInitiationServiceConfigurators)
            {
                configurator.TearDown();
            }
        }
    }
}
