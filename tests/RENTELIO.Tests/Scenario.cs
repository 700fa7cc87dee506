/*
 * Builds a complete deployment setup inside one unit of work and keeps only the plain names and
 * ids of its key entities for tests to use afterwards. Entities created directly are handed to
 * Put, while templates, parameters, versions and packages are made through the factory methods of
 * the entity that owns them. Names of top-level entities and templates pass through Unique. The
 * constructor's arguments let a test choose the deployment agent's address, whether the
 * environment is production, and the text of the activation script.
 */
using System.Text;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using static RENTELIO.Tests.ControllerNails;

namespace RENTELIO.Tests
{
    /// <summary>A deployable graph made through the domain and stored through the Nails bags: a component with an
    /// activation/deactivation definition, a version (depending on a second component) in an Active release with a
    /// ZIP package, an environment whose two servers of one location have the component's server role.</summary>
    public class Scenario
    {
        /// <summary>
        /// Copied from the built entities at the end of the constructor, so tests can refer to them
        /// by value once the unit of work is over.
        /// </summary>
        public string UserName, ComponentName, VersionName, ReleaseName, EnvironmentName, PackageTypeName;
        public int ReleaseId, EnvironmentId, UserId;

        /// <summary>
        /// The default activation script refers to the Message parameter created below and to
        /// TargetServerAddress; other content changes only the bytes of the activation template,
        /// not its parameters.
        /// </summary>
        public Scenario(string agentAddress, bool production = false, string activationContent = "ECHO %Message% %TargetServerAddress%")
        {
            InUnitOfWork(() =>
            {
                var user = Put(new User("Ann", Unique("ann"), "ann@example.com"));
                user.AssignRole(UserRole.Administrator);
                var role = Put(new ServerRole(Unique("Web"), "web servers"));
                var agent = Put(new DeploymentAgent(Unique("Agent"), agentAddress));
                var location = Put(new Location(Unique("Here"), "this machine", agent));
                var server1 = Put(new Server(Unique("S1"), "10.0.0.1", location));
                var server2 = Put(new Server(Unique("S2"), "10.0.0.2", location));
                var environment = Put(new Environment(Unique("Test"), "test", user));
                environment.IsProduction = production;
                // Both servers get the same role that both components are created with, so the
                // component's role maps onto two servers of this environment.
                environment.Assign(server1, role);
                environment.Assign(server2, role);

                var templateType = Put(new TemplateType(Unique("BAT"), "batch", "RENTELIO.Support.BinaryContentConverters.ASCIIBinaryContentConverter, RENTELIO.Support", "DefaultEditor"));
                var activation = templateType.CreateActivationTemplate(Unique("Start"), "", Encoding.ASCII.GetBytes(activationContent));
                var message = activation.CreateParameter("Message", "", ParameterType.String);
                var deactivation = templateType.CreateDeactivationTemplate(Unique("Stop"), "", Encoding.ASCII.GetBytes("ECHO stop"));
                deactivation.CreateParameter("Timeout", "", ParameterType.Integer);
                var deployment = templateType.CreateDeploymentTemplate(Unique("Copy"), "", Encoding.ASCII.GetBytes("ECHO %PackagePath%"));
                deployment.CreateParameter("Settings", "", ParameterType.Xml);

                var library = Put(new Component(Unique("Lib"), "", role, user));
                var component = Put(new Component(Unique("Site"), "", role, user));
                component.ActivationDeactivationDefinition.ActivationTemplate = (IActivationTemplate)activation;
                component.ActivationDeactivationDefinition.DeactivationTemplate = (IDeactivationTemplate)deactivation;
                // Message gets a default of "hello" and, for this environment only, the value
                // "hello test".
                component.ActivationDeactivationDefinition.GetDefaultParameterValue(message).StringValue = "hello";
                component.ActivationDeactivationDefinition.AddEnvironmentParameterValue(message, environment).StringValue = "hello test";
                // The library gets its own 1.0 version before the component's version takes a
                // dependency on the library.
                library.CreateVersion("1.0", "");
                var version = component.CreateVersion("1.0", "first");
                version.DeploymentDefinition.DeploymentTemplate = (IDeploymentTemplate)deployment;
                version.AddDependency(library);

                var release = Put(new Release(Unique("R"), "", user));
                release.AddVersion(version);
                release.SetActive();
                var packageType = Put(new PackageType(Unique("ZIP"), "zip files"));
                packageType.CreatePackage(version, new byte[] { 1, 2, 3 }, "build 1", true);

                UserName = user.UserName; UserId = user.Id;
                ComponentName = component.Name; VersionName = version.Name; ReleaseName = release.Name; ReleaseId = release.Id;
                EnvironmentName = environment.Name; EnvironmentId = environment.Id; PackageTypeName = packageType.Name;
            });
        }
    }
}
