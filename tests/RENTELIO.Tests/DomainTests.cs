/*
 * Exercises the domain model's own rules on objects that are only built in memory and never
 * stored. Each test builds templates, components, releases and environments, then checks which
 * calls the entities refuse with a DomainException and what state the accepted calls leave. The
 * tests cover release status order, server-role-environment assignments, typed parameter values
 * with environment overrides, version dependencies and copies, and deployment logs. The only
 * fields are the user and template type that the tests share.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Support.Exceptions;
using Xunit;

namespace RENTELIO.Tests
{
    /// <summary>The domain rules the jobs rest on, on transient objects.</summary>
    public class DomainTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own user and
        /// template type, and no test sees another's changes.
        /// </summary>
        private readonly User user = new User("Ann", "ann", "ann@example.com");
        private readonly TemplateType bat = new TemplateType("BAT", "", null, null);

        /// <summary>
        /// The test expects a release to refuse SetReleased until SetActive has run, and once it is
        /// Released to refuse both SetObsolete and new versions.
        /// </summary>
        [Fact]
        public void ReleaseStatusChangesFollowTheReleaseLifecycle()
        {
            var release = new Release("R1", "first", user);
            Assert.ThrowsAny<DomainException>(() => release.SetReleased());
            release.SetActive();
            release.SetReleased();
            Assert.Equal(ReleaseStatus.Released, release.Status);
            Assert.ThrowsAny<DomainException>(() => release.SetObsolete());

            var component = new Component("Site", "", null, user);
            // The version is built from a new component, so the only reason for the refusal is the
            // release's Released status.
            Assert.ThrowsAny<DomainException>(() => release.AddVersion(component.CreateVersion("1.0", "")));
        }

        /// <summary>
        /// A single Assign call must show up as the same assignment object on all three sides.
        /// </summary>
        [Fact]
        public void AssignmentJoinsServerRoleAndEnvironmentOnceAndUnassignmentLeavesAll()
        {
            var role = new ServerRole("Web", "");
            var server = new Server("S1", "10.0.0.1", null);
            var environment = new Domain.Operations.Environment("Test", "", user);

            environment.Assign(server, role);
            Assert.Same(environment.Assignments.Single(), server.Assignments.Single());
            Assert.Same(environment.Assignments.Single(), role.Assignments.Single());
            // Assigning the same server, role and environment again from the server side or the
            // role side must fail, so each triple can be assigned only once.
            Assert.ThrowsAny<DomainException>(() => server.Assign(environment, role));
            Assert.ThrowsAny<DomainException>(() => role.Assign(server, environment));

            // Unassigning from the role side must remove the assignment from the environment and
            // the server as well.
            role.Unassign(server, environment);
            Assert.Empty(environment.Assignments);
            Assert.Empty(server.Assignments);
            Assert.Empty(role.Assignments);
        }

        [Fact]
        public void ParameterValuesKeepTheirParameterTypeAndEnvironmentValuesOverrideDefaults()
        {
            // The template content is an empty byte array, because this test only works with
            // parameters.
            var activation = bat.CreateActivationTemplate("Start", "", new byte[0]);
            var port = activation.CreateParameter("Port", "", ParameterType.Integer);
            var settings = activation.CreateParameter("Settings", "", ParameterType.Xml);
            var when = activation.CreateParameter("When", "", ParameterType.DateTime);
            // Parameter names must be unique within a template even when the type differs, and the
            // reserved names in Parameter.ReservedNames are refused.
            Assert.ThrowsAny<DomainException>(() => activation.CreateParameter("Port", "", ParameterType.String));
            Assert.ThrowsAny<DomainException>(() => activation.CreateParameter(Parameter.ReservedNames.PackagePath, "", ParameterType.String));

            var component = new Component("Site", "", null, user);
            var definition = component.ActivationDeactivationDefinition;
            // The cast is needed because the definition's property takes the interface type.
            definition.ActivationTemplate = (IActivationTemplate)activation;
            var environment = new Domain.Operations.Environment("Test", "", user);

            // A default value is created for each parameter, and an Integer parameter starts at 0.
            var defaultPort = definition.GetDefaultParameterValue(port);
            Assert.Equal(0, defaultPort.IntegerValue);
            // A value accepts only the accessor of its parameter's type, so writing a string into
            // the Integer port must fail.
            Assert.ThrowsAny<DomainException>(() => defaultPort.StringValue = "80");
            defaultPort.IntegerValue = 80;
            var moment = new DateTime(2020, 1, 2, 3, 4, 5);
            // The same default value object is fetched again, so the DateTime that was written
            // must read back unchanged.
            definition.GetDefaultParameterValue(when).DateTimeValue = moment;
            Assert.Equal(moment, definition.GetDefaultParameterValue(when).DateTimeValue);
            // For an Xml parameter the default value already holds a document whose root element
            // is named root.
            Assert.Equal("root", definition.GetDefaultParameterValue(settings).XmlValue.DocumentElement.Name);

            // Only one environment value is allowed for each parameter and environment, and a
            // parameter that belongs to a different template is refused.
            definition.AddEnvironmentParameterValue(port, environment).IntegerValue = 8080;
            Assert.ThrowsAny<DomainException>(() => definition.AddEnvironmentParameterValue(port, environment));
            var other = bat.CreateDeactivationTemplate("Stop", "", new byte[0]).CreateParameter("Other", "", ParameterType.String);
            Assert.ThrowsAny<DomainException>(() => definition.AddEnvironmentParameterValue(other, environment));

            // In Test the environment value 8080 overrides the default 80, while Prod has no value
            // of its own and falls back to 80.
            var values = definition.GetActivationParameterValues(environment);
            Assert.Equal(8080, values.Single(x => x.Parameter == port).IntegerValue);
            Assert.Equal(80, definition.GetActivationParameterValues(new Domain.Operations.Environment("Prod", "", user)).Single(x => x.Parameter == port).IntegerValue);

            // Swapping the activation template must discard every default value and every
            // environment value tied to the old template's parameters.
            definition.ActivationTemplate = (IActivationTemplate)bat.CreateActivationTemplate("Other", "", new byte[0]);
            Assert.Empty(definition.DefaultParameterValues);
            Assert.Empty(definition.EnvironmentParameterValues);
        }

        /// <summary>
        /// The dependency chain is Site 1.0 → Lib and Lib 1.0 → Core, so letting Core depend on
        /// Site would close a cycle.
        /// </summary>
        [Fact]
        public void VersionDependenciesRefuseTheOwnComponentAndCyclesAndCopiesKeepThem()
        {
            var site = new Component("Site", "", null, user);
            var library = new Component("Lib", "", null, user);
            var core = new Component("Core", "", null, user);
            var siteVersion = site.CreateVersion("1.0", "");
            // Version names must be unique within a component, and a version may not depend on its
            // own component.
            Assert.ThrowsAny<DomainException>(() => site.CreateVersion("1.0", ""));
            Assert.ThrowsAny<DomainException>(() => siteVersion.AddDependency(site));

            siteVersion.AddDependency(library);
            library.CreateVersion("1.0", "").AddDependency(core);
            Assert.ThrowsAny<DomainException>(() => core.CreateVersion("1.0", "").AddDependency(site));
            // Adding a dependency also records the version under the library's Dependants.
            Assert.Contains(siteVersion, library.Dependants);

            var deployment = bat.CreateDeploymentTemplate("Copy", "", new byte[0]);
            var target = deployment.CreateParameter("Target", "", ParameterType.String);
            siteVersion.DeploymentDefinition.DeploymentTemplate = (IDeploymentTemplate)deployment;
            siteVersion.DeploymentDefinition.GetDefaultParameterValue(target).StringValue = "/srv/site";
            // The copy must keep both the DependsOn list and the deployment parameter values that
            // were set on the original.
            var copy = siteVersion.CreateCopy();
            Assert.Equal(library, copy.DependsOn.Single());
            Assert.Equal("/srv/site", copy.DeploymentDefinition.GetDefaultParameterValue(target).StringValue);
        }

        /// <summary>
        /// The release needs templates, a default activation value and Active status before the
        /// deployment log can snapshot it.
        /// </summary>
        [Fact]
        public void DeploymentLogStartsOnceEndsOnceAndLogsTheVersionsParameterValues()
        {
            var activation = bat.CreateActivationTemplate("Start", "", Encoding.ASCII.GetBytes("ECHO"));
            var message = activation.CreateParameter("Message", "", ParameterType.String);
            var component = new Component("Site", "", null, user);
            component.ActivationDeactivationDefinition.ActivationTemplate = (IActivationTemplate)activation;
            component.ActivationDeactivationDefinition.DeactivationTemplate = (IDeactivationTemplate)bat.CreateDeactivationTemplate("Stop", "", new byte[0]);
            component.ActivationDeactivationDefinition.GetDefaultParameterValue(message).StringValue = "hi";
            var version = component.CreateVersion("1.0", "");
            version.DeploymentDefinition.DeploymentTemplate = (IDeploymentTemplate)bat.CreateDeploymentTemplate("Copy", "", new byte[0]);
            var release = new Release("R1", "", user);
            release.AddVersion(version);
            release.SetActive();
            var environment = new Domain.Operations.Environment("Test", "", user);

            var log = new ReleaseDeploymentLog(release, environment, user);
            // A log can only be ended after Start, and Start is accepted only once.
            Assert.ThrowsAny<DomainException>(() => log.End(true));
            log.Start();
            Assert.ThrowsAny<DomainException>(() => log.Start());
            // End(false) must set the status to Failed and stamp the end time.
            log.End(false);
            Assert.Equal(DeploymentStatus.Failed, log.Status);
            Assert.NotNull(log.EndTimestamp);
            // The version entry of the log keeps the activation parameter values that held when
            // the log was made, so the default "hi" shows up here.
            Assert.Equal("hi", log.Versions.Single().ActivationParameters.Single().ParameterValue);

            // Registering the release deployment makes the release's version the active one for
            // that component in the environment.
            environment.RegisterReleaseDeployment(release);
            Assert.Equal(version, environment.ActiveVersions.Single().Version);
        }
    }
}
