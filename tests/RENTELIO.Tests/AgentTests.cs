/*
 * Drives the agent's coordinator end to end. Each test builds activation, deactivation or
 * deployment scripts in memory, with BAT templates and ZIP packages, and dispatches them through
 * the coordinator taken from the Nails container. It then checks what the executers reported.
 * FakeControllerServiceProxyFactory queues every notification, and Run starts the coordinator,
 * dispatches, stops it and drains that queue. Handler types and PATH are set once in the static
 * constructor, while Nails is configured again for each test instance.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using NailsFramework;
using NailsFramework.IoC;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Execution.Agent;
using RENTELIO.Execution.Agent.Exceptions;
using RENTELIO.Execution.Agent.PackageHandling;
using RENTELIO.Execution.Agent.Support;
using RENTELIO.Execution.Agent.TemplateHandling;
using RENTELIO.Execution.Support.Contracts;
using RENTELIO.Execution.Support.Information;
using RENTELIO.Execution.Support.PackageHandling;
using RENTELIO.Execution.Support.Scripting;
using RENTELIO.Execution.Support.TemplateHandling;
using Xunit;
using DomainEnvironment = RENTELIO.Domain.Operations.Environment;

namespace RENTELIO.Tests
{
    /// <summary>Plays the controller: what the agent's executers notify.</summary>
    [Lemming(Singleton = true)]
    public class FakeControllerServiceProxyFactory : IControllerServiceProxyFactory, IControllerService
    {
        /// <summary>
        /// Entries are (kind, script id, details, error) in arrival order. A BlockingCollection
        /// accepts Add from any thread, and Run drains it later with TryTake.
        /// </summary>
        public readonly BlockingCollection<Tuple<string, Guid, string, bool>> Notifications = new BlockingCollection<Tuple<string, Guid, string, bool>>();

        /// <summary>
        /// Create hands out this same object, so every executer's notifications reach the one queue
        /// that Run reads; Dispose has nothing to release.
        /// </summary>
        public IControllerService Create() { return this; }
        public void Dispose(IControllerService controllerServiceProxy) { }

        /// <summary>
        /// The location id is dropped, because the tests tell notifications apart by kind and
        /// script id only.
        /// </summary>
        public void NotifyDeactivationCompleted(Guid id, int locationId, string details, bool error) { Notifications.Add(Tuple.Create("Deactivation", id, details, error)); }
        public void NotifyDeploymentCompleted(Guid id, int locationId, string details, bool error) { Notifications.Add(Tuple.Create("Deployment", id, details, error)); }
        public void NotifyActivationCompleted(Guid id, int locationId, string details, bool error) { Notifications.Add(Tuple.Create("Activation", id, details, error)); }
    }

    public class AgentTests
    {
        /// <summary>
        /// These are shared by every test: one location with two servers. Each step built by
        /// Activation or Deployment targets both servers, and the details assertions look for both
        /// addresses.
        /// </summary>
        private static readonly User Ann = new User("Ann", "ann", "ann@example.com");
        private static readonly Release Release = new Release("R1", "", Ann);
        private static readonly Location Location = new Location("Main", "", new DeploymentAgent("agent", "127.0.0.1:8731"));
        private static readonly DomainEnvironment Qa = new DomainEnvironment("QA", "", Ann);
        private static readonly IServer[] Servers = { new Server("WEB1", "web1.local", Location), new Server("WEB2", "web2.local", Location) };

        /// <summary>
        /// Runs once for the class, before the first test, so the two handler types are registered
        /// once. The test directory goes first on PATH, joined with the platform's separator, so a
        /// command found there wins over any later copy.
        /// </summary>
        static AgentTests()
        {
            PackageHandlerFactory.Instance.RegisterPackageHandlerType("ZIP", typeof(ZIPPackageHandler));
            TemplateHandlerFactory.Instance.RegisterTemplateHandlerType("BAT", typeof(BATTemplateHandler));
            // cmd.exe (the stand-in) is copied beside the tests
            System.Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + System.Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so Nails is configured and initialized again
        /// each time. Inspecting this test assembly is what lets
        /// GetObject&lt;IControllerServiceProxyFactory&gt; return the factory above, which Run
        /// casts back.
        /// </summary>
        public AgentTests()
        {
            // as the agent's Program does, with this fake in place of its WCF proxy factory
            Nails.Configure()
                .Persistence.DataMapper<NailsFramework.Persistence.NullDataMapper>()
                .UserInterface.Platform<NailsFramework.UserInterface.NullUIPlatform>()
                .IoC.Container<NailsFramework.IoC.Unity>()
                .InspectAssemblyOf<IAgentCoordinator>()
                .InspectAssemblyOf<FakeControllerServiceProxyFactory>()
                .InspectAssemblyOf<IAgentService>()
                .Initialize();
        }

        private static byte[] Ascii(string text) { return Encoding.ASCII.GetBytes(text); }

        /// <summary>
        /// The activation and deactivation templates get the same content. templateType lets a test
        /// name a type with no registered handler ("PS1"), and multipleServers sets
        /// MultipleServersSupport on the activation template only.
        /// </summary>
        private static Component NewComponent(string name, string content, string templateType = "BAT", bool multipleServers = false)
        {
            var type = new TemplateType(templateType, "", "ASCII", "Text");
            var component = new Component(name, "", new ServerRole("Web", ""), Ann);
            component.ActivationDeactivationDefinition.ActivationTemplate = type.CreateActivationTemplate(name, "", Ascii(content));
            component.ActivationDeactivationDefinition.ActivationTemplate.MultipleServersSupport = multipleServers;
            component.ActivationDeactivationDefinition.DeactivationTemplate = type.CreateDeactivationTemplate(name + " stop", "", Ascii(content));
            return component;
        }

        /// <summary>
        /// Each component becomes one step in the QA environment on both servers. The fresh Guid is
        /// the DeploymentUniqueIdentifier that the notifications carry back. With no components the
        /// script has no steps.
        /// </summary>
        private static LocationActivationScript Activation(params IComponent[] components)
        {
            return new LocationActivationScript(Guid.NewGuid(), Release, Location, components.Select(x => new ActivationScriptStep(x, Qa, Servers)).ToArray());
        }

        /// <summary>
        /// The package holds one entry, site/readme.txt, whose text the deployment template can
        /// print. The package argument replaces those zip bytes when a test needs content that is
        /// not a zip.
        /// </summary>
        private static LocationDeploymentScript Deployment(string packageType, string content, byte[] package = null)
        {
            var version = NewComponent("Shop", "").CreateVersion("1.0", "");
            version.DeploymentDefinition.DeploymentTemplate = new TemplateType("BAT", "", "ASCII", "Text").CreateDeploymentTemplate("copy", "", Ascii(content));
            var zip = new MemoryStream();
            // Disposing the ZipOutputStream finishes the archive, while IsStreamOwner = false
            // leaves the MemoryStream itself undisposed.
            using (var zipStream = new ZipOutputStream(zip) { IsStreamOwner = false })
            {
                zipStream.PutNextEntry(new ZipEntry("site/readme.txt"));
                zipStream.Write(Ascii("hello from the package"), 0, 22);
            }
            // packageType picks the handler ("ZIP" is registered, "MSI" is not), and "build 42" is
            // the comment that %PackageComment% must show.
            new PackageType(packageType, "").CreatePackage(version, package ?? zip.ToArray(), "build 42", true);
            return new LocationDeploymentScript(Guid.NewGuid(), Release, Location, new[] { new DeploymentScriptStep(version, Qa, Servers) });
        }

        /// <summary>What the agent's service does with a script: the coordinator from Nails, started, dispatched to, stopped (Stop waits for the running scripts).</summary>
        private static Tuple<string, Guid, string, bool>[] Run(Action<IAgentCoordinator> dispatch)
        {
            var coordinator = Nails.ObjectFactory.GetObject<IAgentCoordinator>();
            coordinator.Start();
            dispatch(coordinator);
            coordinator.Stop();
            // The cast holds because the container resolves the factory from this assembly.
            // TryTake never blocks, so the loop stops once the queue is empty.
            var controller = (FakeControllerServiceProxyFactory)Nails.ObjectFactory.GetObject<IControllerServiceProxyFactory>();
            var received = new System.Collections.Generic.List<Tuple<string, Guid, string, bool>>();
            while (controller.Notifications.TryTake(out var notification)) received.Add(notification);
            return received.ToArray();
        }

        [Fact]
        public void A1_CoordinatorQueuesScriptsAndEachExecuterReportsToTheController()
        {
            // The deactivation step is narrowed to the first server through TargetServers, while
            // the activation keeps both.
            var deactivation = new LocationDeactivationScript(Guid.NewGuid(), Release, Location, new[] { new DeactivationScriptStep(NewComponent("Shop", "ECHO stopping %ComponentName%"), Qa) });
            deactivation.Steps.Single().TargetServers = new[] { new ServerInfo(Servers[0]) };
            var activation = Activation(NewComponent("Shop", "ECHO starting %ComponentName%"));

            var received = Run(coordinator =>
            {
                Assert.True(coordinator.IsStarted);
                coordinator.Dispatch(deactivation);
                coordinator.Dispatch(activation);
            });

            // Two scripts give two notifications, each matched by kind and script id, with
            // %ComponentName% expanded to Shop in the details.
            Assert.Equal(2, received.Length);
            var stopped = received.Single(x => x.Item1 == "Deactivation");
            Assert.Equal(deactivation.DeploymentUniqueIdentifier, stopped.Item2);
            Assert.False(stopped.Item4);
            Assert.Contains("stopping Shop", stopped.Item3);
            Assert.Equal(activation.DeploymentUniqueIdentifier, received.Single(x => x.Item1 == "Activation").Item2);
            Assert.False(Nails.ObjectFactory.GetObject<IAgentCoordinator>().IsStarted);
        }

        [Fact]
        public void DispatchBeforeStartIsRefused()
        {
            // Built directly and never started, the coordinator refuses the dispatch; the script
            // it is given is empty.
            Assert.Throws<AgentCoordinatorNotStartedException>(() => new AgentCoordinator().Dispatch(Activation()));
        }

        [Fact]
        public void A2_ActivationRunsEachStepsBatchPerServerThroughCmdUntilOneFails()
        {
            var type = new TemplateType("BAT", "", "ASCII", "Text");
            // The template echoes the expanded variables, then runs printf on "$Port". The
            // expected "sh:8080" line shows the Port value reaching $Port as well as %Port%.
            var template = type.CreateActivationTemplate("start", "", Ascii("@echo off\r\nECHO %ComponentName% of %ReleaseName% on %TargetServerAddress% port %Port%\r\nprintf 'sh:%s\\n' \"$Port\"\r\n"));
            var port = template.CreateParameter("Port", "", ParameterType.String);
            var shop = new Component("Shop", "", new ServerRole("Web", ""), Ann);
            shop.ActivationDeactivationDefinition.ActivationTemplate = template;
            // The component's default value for Port, 8080, is what %Port% expands to.
            shop.ActivationDeactivationDefinition.GetDefaultParameterValue(port).StringValue = "8080";

            // Three components in one script give one notification. Shop runs on both servers and
            // Billing exits with code 3 on the first one. After that failure nothing more may run:
            // neither Billing on the second server nor the Never component.
            var details = Run(c => c.Dispatch(Activation(shop, NewComponent("Billing", "ECHO failing on %TargetServerAddress%\r\nEXIT /B 3"), NewComponent("Never", "ECHO never")))).Single();

            Assert.True(details.Item4);
            Assert.Contains("Shop of R1 on web1.local port 8080\nsh:8080", details.Item3);
            Assert.Contains("Shop of R1 on web2.local port 8080", details.Item3);
            Assert.Contains("Exit Code: 3", details.Item3);
            Assert.Contains("failing on web1.local", details.Item3);
            Assert.DoesNotContain("failing on web2.local", details.Item3);
            Assert.DoesNotContain("Never", details.Item3);
        }

        [Fact]
        public void MultipleServersSupportRunsTheTemplateOnceWithTargetServersAddresses()
        {
            // With MultipleServersSupport the template runs once. %TargetServersAddresses% becomes
            // both server addresses joined by "; ", and %TargetServerAddress% expands to nothing,
            // hence "one=.". The details are passed as the first assert's message so a failure
            // shows them.
            var details = Run(c => c.Dispatch(Activation(NewComponent("Shop", "ECHO all=%TargetServersAddresses% one=%TargetServerAddress%.", multipleServers: true)))).Single();

            Assert.False(details.Item4, details.Item3);
            Assert.Single(Regex.Matches(details.Item3, "all="));
            Assert.Contains("all=web1.local; web2.local one=.", details.Item3);
        }

        [Fact]
        public void A3_DeploymentUnpacksTheZipPackageForTheTemplateAndRemovesItAfterwards()
        {
            // The template prints the variables and the unpacked readme; two copies of its text
            // mean one run per server. The last assert takes the path after "from " and expects
            // that folder to be gone.
            var details = Run(c => c.Dispatch(Deployment("ZIP", "ECHO %ComponentName% %VersionName% (%PackageComment%) to %TargetServerAddress% from %PackagePath%\r\ncat \"%PackagePath%/site/readme.txt\""))).Single();

            Assert.False(details.Item4, details.Item3);
            Assert.Equal("Deployment", details.Item1);
            Assert.Contains("Shop 1.0 (build 42) to web1.local from ", details.Item3);
            Assert.Contains("Shop 1.0 (build 42) to web2.local from ", details.Item3);
            Assert.Equal(2, Regex.Matches(details.Item3, "hello from the package").Count);
            Assert.False(Directory.Exists(Regex.Match(details.Item3, "from (\\S+)").Groups[1].Value));
        }

        [Fact]
        public void A3_PackageThatCannotBeUnpackedIsReportedAndLeavesNoTempFolder()
        {
            // The Guid makes the bytes unique, so the temp-folder search can only match a copy of
            // this package. Starting two seconds early leaves room for coarse file times.
            var package = Ascii("not a zip " + Guid.NewGuid());
            var started = DateTime.Now.AddSeconds(-2);

            var details = Run(c => c.Dispatch(Deployment("ZIP", "ECHO never", package))).Single();

            Assert.True(details.Item4);
            Assert.Contains(typeof(PackageHandlingException).Name, details.Item3);
            Assert.DoesNotContain(new DirectoryInfo(Path.GetTempPath()).GetDirectories().Where(x => x.LastWriteTime >= started).SelectMany(x => x.GetFiles()),
                x => x.Length == package.Length && File.ReadAllBytes(x.FullName).SequenceEqual(package));
        }

        [Fact]
        public void UnregisteredTemplateOrPackageTypeIsReportedAsAnError()
        {
            // Both scripts use types with no registered handler: PS1 for the template and MSI for
            // the package.
            var received = Run(c =>
            {
                c.Dispatch(Activation(NewComponent("Shop", "ECHO x", templateType: "PS1")));
                c.Dispatch(Deployment("MSI", "ECHO x"));
            });

            // Each fails with the error flag set and the missing handler exception's type name in
            // its details.
            Assert.All(received, x => Assert.True(x.Item4));
            Assert.Contains(typeof(TemplateHandlerNotFoundException).Name, received.Single(x => x.Item1 == "Activation").Item3);
            Assert.Contains(typeof(PackageHandlerNotFoundException).Name, received.Single(x => x.Item1 == "Deployment").Item3);
        }
    }
}
