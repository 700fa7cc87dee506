/*
 * Checks the deployment log and environment state screens through WebSite.Request as a given user,
 * reading the view name, model or status code of each answer. Deploy writes a log straight into
 * the store inside a unit of work, and a successful one registers the release in the environment.
 * Listed and State then read the pages back. Other tests' rows may share the store, so lists are
 * narrowed to this test's own ids wherever a filter does not already confine them.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Audit;
using Xunit;
using static RENTELIO.Tests.ControllerNails;

namespace RENTELIO.Tests
{
    public class AuditScreensTests : IClassFixture<WebSite>
    {
        [Fact]
        public void DeploymentLogFiltersNarrowTheListAndDetailsShowOneDeployment()
        {
            // Two scenarios give two of each release, environment and user. The three logs are one
            // success, a failure of the same release in the second environment by the second user,
            // and a failure of the second release.
            Scenario one = new Scenario("127.0.0.1:1"), two = new Scenario("127.0.0.1:1");
            var succeeded = Deploy(one.ReleaseId, one.EnvironmentId, one.UserId, true);
            var failedElsewhere = Deploy(one.ReleaseId, two.EnvironmentId, two.UserId, false);
            var failedOther = Deploy(two.ReleaseId, one.EnvironmentId, one.UserId, false);
            var mine = new[] { succeeded, failedElsewhere, failedOther };

            InUnitOfWork(() =>
            {
                // Unfiltered and status lists may hold other tests' logs, so only this test's ids
                // are compared there. Release, environment and responsible filters are unique to
                // these scenarios and are compared whole.
                Assert.Equal(mine, Listed(one.UserName, null).Where(mine.Contains).OrderBy(x => x));
                Assert.Equal(new[] { succeeded, failedElsewhere }, Listed(one.UserName, new Filter { Release = one.ReleaseId }));
                Assert.Equal(new[] { succeeded, failedOther }, Listed(one.UserName, new Filter { Environment = one.EnvironmentId }));
                Assert.Equal(new[] { failedElsewhere }, Listed(one.UserName, new Filter { Responsible = two.UserId }));
                var failed = Listed(one.UserName, new Filter { Status = "Failed" });
                Assert.Equal(new[] { failedElsewhere, failedOther }, failed.Where(mine.Contains));
                Assert.DoesNotContain(succeeded, failed);
                Assert.Equal(new[] { failedElsewhere }, Listed(one.UserName, new Filter { Release = one.ReleaseId, Status = "Failed" }));

                var details = WebSite.Request(one.UserName, "DeploymentLog", "Details", id: succeeded);
                Assert.Equal("Details", details.ViewName);
                var log = details.ModelAs<ReleaseDeploymentLog>();
                Assert.Equal(DeploymentStatus.Succeeded, log.Status);
                // The details read back end in a line break after the appended text.
                Assert.Equal("copied\r\nstarted" + System.Environment.NewLine, log.Details);
                var version = log.Versions.Single();
                Assert.Equal(one.VersionName, version.Version.Name);
                Assert.Equal("hello test", version.ActivationParameters.Single().ParameterValue);
            });
        }

        [Fact]
        public void EnvironmentStateListsEnabledEnvironmentsAndTheVersionsActiveInOne()
        {
            Scenario one = new Scenario("127.0.0.1:1"), disabled = new Scenario("127.0.0.1:1");
            // Disabling commits in its own unit of work before the page is requested.
            InUnitOfWork(() => BagOf<Environment>().GetById(disabled.EnvironmentId).Enabled = false);
            InUnitOfWork(() =>
            {
                var listed = WebSite.Request(one.UserName, "EnvironmentState", "Index").ModelAs<IEnumerable<Environment>>().Select(x => x.Id).ToArray();
                Assert.Contains(one.EnvironmentId, listed);
                Assert.DoesNotContain(disabled.EnvironmentId, listed);
                Assert.Empty(State(one).ActiveVersions);
            });

            // Only a successful deployment registers the release, so its version becomes the one
            // active version.
            Deploy(one.ReleaseId, one.EnvironmentId, one.UserId, true);
            InUnitOfWork(() =>
            {
                var active = State(one).ActiveVersions.Single().Version;
                Assert.Equal(new[] { one.ComponentName, one.VersionName, one.ReleaseName }, new[] { active.Component.Name, active.Name, active.Release.Name });
            });

            // A user whose only role is Readonly gets 401 from the environment state screen but
            // may read the deployment log.
            var reader = new User("Rita", Unique("rita"), "");
            reader.AssignRole(UserRole.Readonly);
            InUnitOfWork(() => BagOf<User>().Put(reader));
            Assert.Equal(401, WebSite.Request(reader.UserName, "EnvironmentState", "Index").StatusCode);
            Assert.Equal(200, WebSite.Request(reader.UserName, "DeploymentLog", "Index").StatusCode);
        }

        private class Filter
        {
            /// <summary>
            /// A null id posts as "": a null int? formats as an empty string. So Release = 5 posts
            /// "5", and no release posts the empty value of "All".
            /// </summary>
            public int? Release, Environment, Responsible;
            public string Status;
        }

        /// <summary>The ids listed, as the Index page lists them: GET with no filter, else the filter form posted
        /// as the browser posts it ("" for "All").</summary>
        private static int[] Listed(string userName, Filter filter)
        {
            // A null filter leaves form null, which makes Request a GET.
            var form = filter == null ? null : new Dictionary<string, string>
            {
                { "releaseId", filter.Release.ToString() }, { "environmentId", filter.Environment.ToString() },
                { "responsibleId", filter.Responsible.ToString() }, { "status", filter.Status ?? "" }
            };
            var response = WebSite.Request(userName, "DeploymentLog", "Index", form: form);
            Assert.Equal("Index", response.ViewName);
            // Ids are sorted so the comparisons don't depend on the page's order.
            return response.ModelAs<ReleaseDeploymentLogListViewModel>().ReleaseDeploymentLogs.Select(x => x.Id).ToArray().OrderBy(x => x).ToArray();
        }

        private static Environment State(Scenario scenario)
        {
            var response = WebSite.Request(scenario.UserName, "EnvironmentState", "EnvironmentStateDetails", id: scenario.EnvironmentId);
            Assert.Equal("EnvironmentStateDetails", response.ViewName);
            return response.ModelAs<Environment>();
        }

        /// <summary>A deployment logged as the controller logs one; a successful one registers the release in the environment.</summary>
        private static int Deploy(int releaseId, int environmentId, int userId, bool successful)
        {
            // The id is copied out of the lambda once the log is stored, and read after the unit
            // of work ends.
            var id = 0;
            InUnitOfWork(() =>
            {
                var release = BagOf<Release>().GetById(releaseId);
                var environment = BagOf<Environment>().GetById(environmentId);
                var log = new ReleaseDeploymentLog(release, environment, BagOf<User>().GetById(userId));
                BagOf<ReleaseDeploymentLog>().Put(log);
                log.Start();
                log.AppendDetails("copied\r\nstarted");
                log.End(successful);
                if (successful)
                    environment.RegisterReleaseDeployment(release);
                id = log.Id;
            });
            return id;
        }
    }
}
