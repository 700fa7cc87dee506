/*
 * Checks the object mappings and the unit-of-work wiring by storing and reading entities through
 * the bags and services that ControllerNails provides. The first test writes a deployment log for
 * a Scenario's release in one InUnitOfWork call and reads it back in a second one, so every
 * assertion runs on loaded objects and never on the instances that were written. Interface
 * assertions confirm that templates come back as their concrete subclasses. The second test goes
 * through IPackageRegistrator to check that a successful call keeps its package and a call that
 * throws leaves no package behind.
 */
using System;
using System.Linq;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Users;
using RENTELIO.Execution.Support.PackageRegistration;
using RENTELIO.Support.Exceptions;
using NailsFramework;
using Xunit;
using static RENTELIO.Tests.ControllerNails;

namespace RENTELIO.Tests
{
    /// <summary>
    /// IClassFixture makes xUnit share one ControllerNails instance across all tests of this class.
    /// </summary>
    public class PersistenceTests : IClassFixture<ControllerNails>
    {
        [Fact]
        public void GraphRoundTripsThroughTheMappingsAsItsRealSubclasses()
        {
            // Each test builds its own Scenario and reaches the stored entities through the ids
            // and names that Scenario exposes.
            var scenario = new Scenario("127.0.0.1:1");
            // Guid.Empty is only a start value; the first lambda sets the real identifier, and the
            // closure carries it into the second unit of work.
            Guid deployment = Guid.Empty;
            InUnitOfWork(() =>
            {
                var release = BagOf<Release>().GetById(scenario.ReleaseId);
                var environment = BagOf<Domain.Operations.Environment>().GetById(scenario.EnvironmentId);
                var log = new ReleaseDeploymentLog(release, environment, BagOf<User>().GetById(scenario.UserId));
                BagOf<ReleaseDeploymentLog>().Put(log);
                log.Start();
                log.AppendDetails("all went well");
                log.End(true);
                environment.RegisterReleaseDeployment(release);
                deployment = log.DeploymentUniqueIdentifier;
            });

            InUnitOfWork(() =>
            {
                // The log is looked up again by its identifier in a new unit of work, so the data
                // must have been written and then loaded back.
                var log = BagOf<ReleaseDeploymentLog>().Single(x => x.DeploymentUniqueIdentifier == deployment);
                Assert.Equal(DeploymentStatus.Succeeded, log.Status);
                Assert.Contains("all went well", log.Details);
                var versionLog = log.Versions.Single();
                Assert.IsAssignableFrom<IActivationTemplate>(versionLog.ActivationTemplate);
                // The activation parameter value logged for the environment must be the
                // environment override, not the component default "hello".
                Assert.Equal("hello test", versionLog.ActivationParameters.Single().ParameterValue);
                Assert.Single(versionLog.DeactivationParameters);
                Assert.Single(versionLog.DeploymentParameters);

                var version = log.Release.Versions.Single();
                Assert.Equal(scenario.ComponentName, version.Component.Name);
                Assert.Equal(new byte[] { 1, 2, 3 }, version.ActivePackage.Content);
                Assert.IsAssignableFrom<IDeploymentTemplate>(version.DeploymentDefinition.DeploymentTemplate);
                Assert.Equal(ParameterType.Xml, version.DeploymentDefinition.DefaultParameterValues.Single().Parameter.Type);
                Assert.NotNull(version.DeploymentDefinition.DefaultParameterValues.Single().XmlValue);
                // The back-reference must hold exactly this one version, so the dependency is
                // mapped on both sides without a duplicate.
                Assert.Single(version.DependsOn.Single().Dependants);

                var definition = version.Component.ActivationDeactivationDefinition;
                Assert.Equal("hello", definition.DefaultParameterValues.Single(x => x.Parameter.Name == "Message").StringValue);
                Assert.Equal("hello test", definition.EnvironmentParameterValues.Single().StringValue);
                Assert.Equal(2, log.Environment.Assignments.Count());
                Assert.Equal(version, log.Environment.ActiveVersions.Single().Version);
                // The server assigned to the component's required role must sit in a location that
                // holds two servers.
                Assert.Equal(2, version.Component.RequiredServerRole.Assignments.First().Server.Location.Servers.Count());
            });
        }

        [Fact]
        public void UnitOfWorkBehaviorCommitsACallAndLeavesNothingOfOneThatThrows()
        {
            var scenario = new Scenario("127.0.0.1:1");
            var registrator = Nails.ObjectFactory.GetObject<IPackageRegistrator>();
            // A second user, Bob, is stored under a name derived from the scenario user, so names
            // stay distinct across scenarios.
            InUnitOfWork(() => BagOf<User>().Put(new User("Bob", "bob-" + scenario.UserName, "")));

            registrator.RegisterPackage(scenario.ComponentName, scenario.VersionName, scenario.PackageTypeName, scenario.UserName, new byte[] { 9 }, "build 2");
            // This registration for the same component and version must throw, and the read below
            // checks that its "build 3" package left no trace.
            Assert.ThrowsAny<BaseException>(() => registrator.RegisterPackage(scenario.ComponentName, scenario.VersionName, scenario.PackageTypeName, "bob-" + scenario.UserName, new byte[] { 8 }, "build 3"));

            InUnitOfWork(() =>
            {
                var version = BagOf<Component>().Single(x => x.Name == scenario.ComponentName).Versions.Single();
                Assert.Equal("build 2", version.ActivePackage.Comment);
                // Sorting the comments keeps the check independent of storage order, and only the
                // two builds the test expects are present.
                Assert.Equal(new[] { "build 1", "build 2" }, version.Packages.Select(x => x.Comment).OrderBy(x => x));
            });
        }
    }
}
