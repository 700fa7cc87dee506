/*
 * Tests package registration, deployment initiation and stage notifications against the Nails
 * setup of ControllerNails. A RecordingAgent is hosted over WCF basic HTTP on a free loopback port
 * to stand in for the deployment agent. Each test builds a Scenario, calls the registrator,
 * initiator or controller service, takes the scripts that arrive with Next, and then checks the
 * stored deployment log, environment and release in fresh units of work. In the shown flow a
 * location moves through deactivation, deployment and activation. Each completion notice releases
 * the next script, and the last one ends the log.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using NailsFramework;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Users;
using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.DeploymentInitiation;
using RENTELIO.Execution.Support.Exceptions;
using RENTELIO.Execution.Support.PackageRegistration;
using RENTELIO.Execution.Support.Scripting;
using Xunit;
using static RENTELIO.Tests.ControllerNails;
using DomainEnvironment = RENTELIO.Domain.Operations.Environment;
using Location = RENTELIO.Domain.Operations.Location;

namespace RENTELIO.Tests
{
    /// <summary>Plays a deployment agent: the scripts the controller sends it, as they arrive over WCF.</summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class RecordingAgent : IAgentService
    {
        /// <summary>
        /// WCF adds to this collection on its own threads while the test thread blocks on it in
        /// Next, so the collection has to be a thread-safe one.
        /// </summary>
        public readonly BlockingCollection<object> Scripts = new BlockingCollection<object>();

        /// <summary>
        /// Every contract operation only queues the script it receives.
        /// </summary>
        public void StartDeactivation(LocationDeactivationScript script) { Scripts.Add(script); }
        public void StartDeployment(LocationDeploymentScript script) { Scripts.Add(script); }
        public void StartActivation(LocationActivationScript script) { Scripts.Add(script); }

        /// <summary>
        /// This waits up to ten seconds for a script and fails if none arrives or if it is not of
        /// type T, so a stage that arrives out of order fails the test.
        /// </summary>
        public T Next<T>()
        {
            Assert.True(Scripts.TryTake(out var script, TimeSpan.FromSeconds(10)), "no script reached the agent");
            return Assert.IsType<T>(script);
        }
    }

    /// <summary>
    /// The Nails configuration is a class fixture set up once for the class, while the agent and
    /// its host are created anew for each test.
    /// </summary>
    public class ControllerTests : IClassFixture<ControllerNails>, IDisposable
    {
        private readonly RecordingAgent agent = new RecordingAgent();
        private readonly ServiceHost agentHost;
        private readonly string agentAddress;

        public ControllerTests(ControllerNails nails)
        {
            // Port 0 lets the system pick a free port; the listener is stopped straight away so
            // the ServiceHost can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            agentAddress = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Handing a ready instance to ServiceHost needs InstanceContextMode.Single, which
            // RecordingAgent declares, so every call reaches this agent's queue.
            agentHost = new ServiceHost(agent, new Uri("http://" + agentAddress + "/DeploymentAgent"));
            // An empty relative address puts the endpoint at the base address itself.
            agentHost.AddServiceEndpoint(typeof(IAgentService), new BasicHttpBinding(), string.Empty);
            OnThreadOfItsOwn(agentHost.Open);
        }

        public void Dispose()
        {
            // Close runs on its own thread too, so it leaves the test thread in the same state
            // that Open does.
            OnThreadOfItsOwn(agentHost.Close);
        }

        /// <summary>Mono's ServiceHost.Open leaves an active ambient System.Transactions transaction on the calling
        /// thread, which the next unit of work's connection would enlist in.</summary>
        private static void OnThreadOfItsOwn(Action action)
        {
            var thread = new Thread(() => action());
            thread.Start();
            // Join makes the call synchronous, so the host is fully open or closed before the
            // caller goes on.
            thread.Join();
        }

        private static IDeploymentInitiator Initiator
        {
            get { return Nails.ObjectFactory.GetObject<IDeploymentInitiator>(); }
        }

        /// <summary>
        /// Single throws when the name matches no component or several, so a Scenario whose setup
        /// failed shows up here.
        /// </summary>
        private static Component ComponentOf(Scenario scenario)
        {
            return BagOf<Component>().Single(x => x.Name == scenario.ComponentName);
        }

        private static ReleaseDeploymentLog LogOf(Guid deployment)
        {
            return BagOf<ReleaseDeploymentLog>().Single(x => x.DeploymentUniqueIdentifier == deployment);
        }

        /// <summary>The release also holds a version (with a package) of Lib, which the scenario's Site depends on.</summary>
        private static string AddDependencyToRelease(Scenario scenario)
        {
            // The name is captured inside the unit of work and returned once it has committed.
            var libraryName = string.Empty;
            InUnitOfWork(() =>
            {
                var version = ComponentOf(scenario).Versions.Single();
                var library = (Component)version.DependsOn.Single();
                // The library gets the site's activation, deactivation and deployment templates,
                // so its steps can carry parameter values like the site's.
                library.ActivationDeactivationDefinition.ActivationTemplate = version.Component.ActivationDeactivationDefinition.ActivationTemplate;
                library.ActivationDeactivationDefinition.DeactivationTemplate = version.Component.ActivationDeactivationDefinition.DeactivationTemplate;
                var libraryVersion = library.Versions.Single();
                libraryVersion.DeploymentDefinition.DeploymentTemplate = version.DeploymentDefinition.DeploymentTemplate;
                // The library's package is created through the site's package type, and its
                // content, a single 7, is later checked as the first deployment step's package.
                version.ActivePackage.Type.CreatePackage(libraryVersion, new byte[] { 7 }, "lib build", true);
                BagOf<Release>().Single(x => x.Name == scenario.ReleaseName).AddVersion(libraryVersion);
                libraryName = library.Name;
            });
            return libraryName;
        }

        [Fact]
        public void C1_RegistrationByNamesStoresThePackageAsTheVersionsActivePackage()
        {
            // The unreachable agent address is harmless because registration never contacts an
            // agent.
            var scenario = new Scenario("127.0.0.1:1");
            var developer = UserWith(UserRole.Developer);

            Nails.ObjectFactory.GetObject<IPackageRegistrator>().RegisterPackage(
                scenario.ComponentName, scenario.VersionName, scenario.PackageTypeName, developer, new byte[] { 4, 2 }, "build 2");

            InUnitOfWork(() =>
            {
                var version = ComponentOf(scenario).Versions.Single();
                Assert.Equal(new byte[] { 4, 2 }, version.ActivePackage.Content);
                Assert.Equal("build 2", version.ActivePackage.Comment);
                Assert.Equal(scenario.PackageTypeName, version.ActivePackage.Type.Name);
            });
        }

        [Fact]
        public void RegistrationIsRefusedToAUserWithoutTheRolesAndForUnknownComponentOrVersion()
        {
            var scenario = new Scenario("127.0.0.1:1");
            var registrator = Nails.ObjectFactory.GetObject<IPackageRegistrator>();
            var operatorName = UserWith(UserRole.Operator);

            // The operator role lacks the registration roles, so the call is refused before the
            // names are looked up.
            var refused = Assert.ThrowsAny<Exception>(() => registrator.RegisterPackage(
                scenario.ComponentName, scenario.VersionName, scenario.PackageTypeName, operatorName, new byte[] { 9 }, "build 9"));
            Assert.Equal("The user is not authorized to perform the package registration action. It misses one of the following Roles:Developer, Manager, Administrator.", refused.Message);
            Assert.Equal("Unable to register package as the Component couldn't be determined", Assert.Throws<InvalidPackageRegistrationException>(() => registrator.RegisterPackage(
                Unique("NoSuchComponent"), scenario.VersionName, scenario.PackageTypeName, scenario.UserName, new byte[] { 9 }, "build 9")).Message);
            Assert.Equal("Unable to register package as the Version couldn't be determined", Assert.Throws<InvalidPackageRegistrationException>(() => registrator.RegisterPackage(
                scenario.ComponentName, "9.9", scenario.PackageTypeName, scenario.UserName, new byte[] { 9 }, "build 9")).Message);

            // After all three refusals the scenario's first package, commented "build 1", is still
            // the active one.
            Assert.Equal("build 1", Read(() => ComponentOf(scenario).Versions.Single().ActivePackage.Comment));
        }

        [Fact]
        public void C2_InitiationLogsTheDeploymentAndSendsTheLocationsDeactivationScriptInDependencyOrder()
        {
            // The real agent address is needed because initiation sends the deactivation script.
            var scenario = new Scenario(agentAddress);
            var libraryName = AddDependencyToRelease(scenario);
            var environmentManager = UserWith(UserRole.EnvironmentManager);

            var deployment = Initiator.InitiateDeployment(scenario.ReleaseName, scenario.EnvironmentName, environmentManager);

            var deactivation = agent.Next<LocationDeactivationScript>();
            Assert.Equal(deployment, deactivation.DeploymentUniqueIdentifier);
            // the dependant first: Site depends on Lib
            Assert.Equal(new[] { scenario.ComponentName, libraryName }, deactivation.Steps.Select(x => x.Component.Name));
            Assert.All(deactivation.Steps, step => Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, step.TargetServers.Select(x => x.Address).OrderBy(x => x)));
            // Only Timeout appears, because the deactivation template has that one parameter.
            Assert.Equal("Timeout", deactivation.Steps.First().ParameterValues.Single().ParameterName);
            // Nothing besides the deactivation script was sent, so the later stages wait for its
            // completion notice.
            Assert.Equal(0, agent.Scripts.Count);
            InUnitOfWork(() =>
            {
                var log = LogOf(deployment);
                Assert.Equal(DeploymentStatus.Started, log.Status);
                Assert.Equal(environmentManager, log.Responsible.UserName);
                // The log holds two versions: the scenario's Site version and the library version
                // added to the release.
                Assert.Equal(2, log.Versions.Count());
                Assert.Equal(agentAddress, BagOf<Location>().GetById(deactivation.LocationId).DeploymentAgent.Address);
            });
        }

        [Fact]
        public void InitiationIsRefusedForAnUnknownReleaseAUserWithoutTheRolesAndAVersionWithoutPackage()
        {
            var scenario = new Scenario("127.0.0.1:1");
            var withoutPackage = Unique("R");
            // A second active release holds a version created without a package, so it reaches the
            // package check.
            InUnitOfWork(() =>
            {
                var release = new Release(withoutPackage, "", BagOf<User>().Single(x => x.UserName == scenario.UserName));
                release.AddVersion(ComponentOf(scenario).CreateVersion("2.0", ""));
                release.SetActive();
                BagOf<Release>().Put(release);
            });

            Assert.Equal("Unable to initiate deployment as the Release couldn't be determined", Assert.Throws<InvalidDeploymentInitiationException>(
                () => Initiator.InitiateDeployment(Unique("NoSuchRelease"), scenario.EnvironmentName, scenario.UserName)).Message);
            // Developer and Manager together still lack the initiation roles listed in the
            // message.
            var refused = Assert.ThrowsAny<Exception>(() => Initiator.InitiateDeployment(scenario.ReleaseName, scenario.EnvironmentName, UserWith(UserRole.Developer, UserRole.Manager)));
            Assert.Equal("The user is not authorized to perform the deployment initiation action. It misses one of the following Roles:EnvironmentManager, Administrator.", refused.Message);
            Assert.Equal("The following versions are missing their deployment package: " + scenario.ComponentName + " - 2.0", Assert.Throws<MissingVersionDeploymentPackageException>(
                () => Initiator.InitiateDeployment(withoutPackage, scenario.EnvironmentName, scenario.UserName)).Message);

            // None of the three refusals stored a deployment log for the environment.
            Assert.False(Read(() => BagOf<ReleaseDeploymentLog>().Any(x => x.Environment.Id == scenario.EnvironmentId)));
        }

        [Fact]
        public void C3_EachCompletedStageStartsTheNextAndTheLastEndsTheLogAndReleasesInProduction()
        {
            // production: true makes the successful end mark the release Released, as the last
            // check shows.
            var scenario = new Scenario(agentAddress, production: true);
            var libraryName = AddDependencyToRelease(scenario);
            var deployment = Initiator.InitiateDeployment(scenario.ReleaseName, scenario.EnvironmentName, scenario.UserName);
            var controller = Nails.ObjectFactory.GetObject<IControllerService>();
            // The location id from the deactivation script addresses every later notice.
            var location = agent.Next<LocationDeactivationScript>().LocationId;

            // A last argument of false reports the stage as ended without errors; the failure test
            // passes true.
            controller.NotifyDeactivationCompleted(deployment, location, "stopped both", false);
            var deploymentScript = agent.Next<LocationDeploymentScript>();
            // Deployment runs in dependency order, Lib before Site, which is the reverse of the
            // deactivation order.
            Assert.Equal(new[] { libraryName, scenario.ComponentName }, deploymentScript.Steps.Select(x => x.Version.Component.Name));
            Assert.Equal(new byte[] { 7 }, deploymentScript.Steps.First().Package.Content);
            Assert.Equal("build 1", deploymentScript.Steps.Last().Package.Comment);

            controller.NotifyDeploymentCompleted(deployment, location, "copied both", false);
            // the dependency first
            Assert.Equal(new[] { libraryName, scenario.ComponentName }, agent.Next<LocationActivationScript>().Steps.Select(x => x.Component.Name));
            // The log is still Started after two of the three stages.
            Assert.Equal(DeploymentStatus.Started, Read(() => LogOf(deployment).Status));

            controller.NotifyActivationCompleted(deployment, location, "started both", false);
            InUnitOfWork(() =>
            {
                var log = LogOf(deployment);
                Assert.Equal(DeploymentStatus.Succeeded, log.Status);
                var locationName = BagOf<Location>().GetById(location).Name;
                // Each stage adds its outcome line and then the agent's text, each ending in a
                // newline, so the trailing empty element adds the final newline.
                Assert.Equal(string.Join(System.Environment.NewLine,
                    "The Deactivation stage successfully ended in location " + locationName, "stopped both",
                    "The Deployment stage successfully ended in location " + locationName, "copied both",
                    "The Activation stage successfully ended in location " + locationName, "started both", ""), log.Details);
                var environment = BagOf<DomainEnvironment>().GetById(scenario.EnvironmentId);
                // The names are ordered before comparing, because only the set of active versions
                // is checked here.
                Assert.Equal(new[] { libraryName, scenario.ComponentName }, environment.ActiveVersions.Select(x => x.Version.Component.Name).OrderBy(x => x));
                Assert.Equal(ReleaseStatus.Released, BagOf<Release>().GetById(scenario.ReleaseId).Status);
            });
        }

        [Fact]
        public void C3_AnErrorSkipsTheLaterStagesOfTheLocationAndEndsTheLogFailed()
        {
            var scenario = new Scenario(agentAddress);
            var deployment = Initiator.InitiateDeployment(scenario.ReleaseName, scenario.EnvironmentName, scenario.UserName);
            var location = agent.Next<LocationDeactivationScript>().LocationId;

            // An error on deactivation is reported by passing true as the last argument.
            Nails.ObjectFactory.GetObject<IControllerService>().NotifyDeactivationCompleted(deployment, location, "exit code 3", true);

            // No deployment or activation script follows the failed stage.
            Assert.Equal(0, agent.Scripts.Count);
            InUnitOfWork(() =>
            {
                var log = LogOf(deployment);
                Assert.Equal(DeploymentStatus.Failed, log.Status);
                var locationName = BagOf<Location>().GetById(location).Name;
                Assert.Equal(string.Join(System.Environment.NewLine,
                    "The Deactivation stage ended with errors in location " + locationName, "exit code 3",
                    "The Deployment stage was skipped in location " + locationName + " due to previous errors",
                    "The Activation stage was skipped in location " + locationName + " due to previous errors", ""), log.Details);
                // No version became active, and the release stays Active instead of becoming
                // Released.
                Assert.Empty(BagOf<DomainEnvironment>().GetById(scenario.EnvironmentId).ActiveVersions);
                Assert.Equal(ReleaseStatus.Active, BagOf<Release>().GetById(scenario.ReleaseId).Status);
            });
        }
    }
}
