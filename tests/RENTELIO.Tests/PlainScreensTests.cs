/*
 * Drives the plain administration screens through WebSite requests with per-test users and
 * uniquely named data, checking role access, create and edit round trips, validation and status
 * changes. Post turns alternating field names and values into a form, AssertRedirectedToIndex
 * checks the redirect that follows a successful save, and Stored reads an entity back in its own
 * unit of work so that its state can be checked. Refused input is expected to re-render the view
 * with ModelState errors and to store nothing. The template type test swaps the editor registry's
 * views path by reflection and always puts it back.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Support.Exceptions;
using RENTELIO.Web;
using RENTELIO.Web.Models.Infrastructure;
using Xunit;
using static RENTELIO.Tests.ControllerNails;

namespace RENTELIO.Tests
{
    /// <summary>The plain screens (W2-W6, W8, W14) through the controllers as the site wires them.</summary>
    public class PlainScreensTests : IClassFixture<WebSite>
    {
        /// <summary>
        /// The check runs inside the same InUnitOfWork call as the query, so it reads related data
        /// such as AssignedRoles while the unit of work that loaded the entity is still open.
        /// Single throws when nothing matches or more than one entity matches, which is why the
        /// tests use Unique names.
        /// </summary>
        private static T Stored<T>(Expression<Func<T, bool>> match, Action<T> check) where T : class
        {
            T found = null;
            InUnitOfWork(() => { found = BagOf<T>().Single(match); check(found); });
            return found;
        }

        /// <summary>
        /// fields alternates names and values, so ("Name", "x", "Address", "") becomes {Name: x,
        /// Address: ""}. An odd count fails on the missing value, and a repeated name keeps the
        /// value that comes last.
        /// </summary>
        private static WebSite.Response Post(string user, string controller, string action, object id = null, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            for (var i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            return WebSite.Request(user, controller, action, id, form);
        }

        /// <summary>
        /// A successful save answers 302 and redirects to the controller's index, for example
        /// "/User".
        /// </summary>
        private static void AssertRedirectedToIndex(WebSite.Response response, string controller)
        {
            Assert.Equal(302, response.StatusCode);
            Assert.Equal("/" + controller, response.RedirectLocation);
        }

        [Fact]
        public void ScreensOpenOnlyForTheRolesOfTheirControllerAndUnknownUsersAreRefused()
        {
            var manager = UserWith(UserRole.Manager);
            var architect = UserWith(UserRole.Architect);
            var operatorAndReleaseManager = UserWith(UserRole.Operator, UserRole.ReleaseManager);
            // Each tuple holds a controller, a user whose roles open its Index, and a user who
            // must get 401 there.
            var screens = new[]
            {
                Tuple.Create("User", manager, architect), Tuple.Create("DeploymentAgent", manager, architect),
                Tuple.Create("PackageType", manager, architect), Tuple.Create("TemplateType", architect, operatorAndReleaseManager),
                Tuple.Create("Location", operatorAndReleaseManager, architect), Tuple.Create("Release", operatorAndReleaseManager, manager),
            };
            foreach (var screen in screens)
            {
                var allowed = WebSite.Request(screen.Item2, screen.Item1, "Index");
                Assert.Equal(200, allowed.StatusCode);
                Assert.Equal("Index", allowed.ViewName);
                Assert.Equal(401, WebSite.Request(screen.Item3, screen.Item1, "Index").StatusCode);
            }

            // A user name with no stored user does not produce a response; the request throws a
            // ProviderException instead.
            var unknown = Assert.Throws<ProviderException>(() => WebSite.Request(Unique("nobody"), "User", "Index"));
            Assert.Contains("Unable to find user", unknown.Message);
        }

        [Fact]
        public void UsersAreCreatedAndEditedWithTheirRoles()
        {
            var manager = UserWith(UserRole.Manager);
            var userName = Unique("w6new");
            // Every UserRole value gets a pair of indexed fields, AssignedRoles[i].UserRole and
            // AssignedRoles[i].Assigned, and Assigned is "true" only for the roles passed in.
            // Because every role is posted, an edit also clears the roles it leaves out.
            var roles = (UserRole[])Enum.GetValues(typeof(UserRole));
            Func<UserRole[], string[]> form = assigned => new[] { "Name", "New", "UserName", userName, "Email", userName + "@example.org", "Enabled", "true" }
                .Concat(roles.SelectMany((role, i) => new[] { "AssignedRoles[" + i + "].UserRole", role.ToString(), "AssignedRoles[" + i + "].Assigned", assigned.Contains(role) ? "true" : "false" }))
                .ToArray();

            AssertRedirectedToIndex(Post(manager, "User", "Create", null, form(new[] { UserRole.Architect, UserRole.Operator })), "User");
            // The roles are sorted by enum value before the comparison, so the expected arrays are
            // written in that same order.
            var id = Stored<User>(x => x.UserName == userName, user =>
                Assert.Equal(new[] { UserRole.Architect, UserRole.Operator }, user.AssignedRoles.Select(x => x.UserRole).OrderBy(x => x).ToArray())).Id;

            // The edit drops Architect and adds Readonly, so the saved roles must be replaced, not
            // merged.
            AssertRedirectedToIndex(Post(manager, "User", "Edit", id, form(new[] { UserRole.Operator, UserRole.Readonly })), "User");
            Stored<User>(x => x.Id == id, user =>
                Assert.Equal(new[] { UserRole.Operator, UserRole.Readonly }, user.AssignedRoles.Select(x => x.UserRole).OrderBy(x => x).ToArray()));
        }

        [Fact]
        public void DeploymentAgentsAndPackageTypesAreCreatedAndEditedAndAnEmptyRequiredFieldComesBack()
        {
            var manager = UserWith(UserRole.Manager);
            var agent = Unique("w6agent");
            AssertRedirectedToIndex(Post(manager, "DeploymentAgent", "Create", null, "Name", agent, "Address", "http://a/1", "Enabled", "true"), "DeploymentAgent");
            var agentId = Stored<DeploymentAgent>(x => x.Name == agent, x => Assert.Equal("http://a/1", x.Address)).Id;
            AssertRedirectedToIndex(Post(manager, "DeploymentAgent", "Edit", agentId, "Name", agent, "Address", "http://a/2", "Enabled", "false"), "DeploymentAgent");
            Stored<DeploymentAgent>(x => x.Id == agentId, x => { Assert.Equal("http://a/2", x.Address); Assert.False(x.Enabled); });

            var packageType = Unique("w6pkg");
            AssertRedirectedToIndex(Post(manager, "PackageType", "Create", null, "Name", packageType, "Description", "zip", "Enabled", "true"), "PackageType");
            var packageTypeId = Stored<PackageType>(x => x.Name == packageType, x => Assert.True(x.Enabled)).Id;
            // The edit also renames the package type, so the lookup that follows uses the id and
            // not the old name.
            AssertRedirectedToIndex(Post(manager, "PackageType", "Edit", packageTypeId, "Name", packageType + "b", "Description", "zip 2", "Enabled", "true"), "PackageType");
            Stored<PackageType>(x => x.Id == packageTypeId, x => { Assert.Equal(packageType + "b", x.Name); Assert.Equal("zip 2", x.Description); });

            // The form has an empty Address and no Enabled field, so Create must come back with an
            // error on Address and store no agent.
            var incomplete = Unique("w6agent");
            var refused = Post(manager, "DeploymentAgent", "Create", null, "Name", incomplete, "Address", "");
            Assert.Equal("Create", refused.ViewName);
            Assert.Equal("An Address must be provided", refused.ModelState["Address"].Errors.Single().ErrorMessage);
            InUnitOfWork(() => Assert.False(BagOf<DeploymentAgent>().Any(x => x.Name == incomplete)));
        }

        [Fact]
        public void TemplateTypesOfferTheRegistrysConvertersAndEditorViewsAndAreCreatedAndEdited()
        {
            // The registry type is looked up by name through reflection, and its Instance field
            // supplies the object whose views base path is changed.
            var registry = typeof(MvcApplication).Assembly.GetType("RENTELIO.Web.Support.TemplateContentEdition.TemplateContentEditorRegistry");
            var instance = registry.GetField("Instance").GetValue(null);
            var viewsPath = registry.GetProperty("TemplateContentEditorViewsBasePath");
            var configured = viewsPath.GetValue(instance);
            // A fresh temporary folder with one empty PlainEditor.cshtml makes PlainEditor the
            // only editor view name the registry can offer.
            var views = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Unique("w6views"))).FullName;
            File.WriteAllText(Path.Combine(views, "PlainEditor.cshtml"), "");
            viewsPath.SetValue(instance, views);
            // The finally block puts the configured path back and deletes the folder even if an
            // assertion fails, so other tests still see the real views path.
            try
            {
                var architect = UserWith(UserRole.Architect);
                var offered = WebSite.Request(architect, "TemplateType", "Create").ModelAs<TemplateTypeViewModel>();
                Assert.Equal(new[] { "PlainEditor" }, offered.AvailableTemplateContentEditorViewNames);
                // The converter is given as an assembly-qualified type name, in the form "Type,
                // Assembly", which is the string the form posts and the entity stores.
                var converter = "RENTELIO.Support.BinaryContentConverters.UnicodeBinaryContentConverter, RENTELIO.Support";
                Assert.Contains(converter, offered.AvailableTemplateContentEditorConverterTypes);

                var name = Unique("w6tt");
                AssertRedirectedToIndex(Post(architect, "TemplateType", "Create", null, "Name", name, "Description", "bat", "Enabled", "true",
                    "TemplateContentEditorConverterType", converter, "TemplateContentEditorViewName", "PlainEditor"), "TemplateType");
                var id = Stored<TemplateType>(x => x.Name == name, x => Assert.Equal(converter, x.TemplateContentEditorConverterType)).Id;
                AssertRedirectedToIndex(Post(architect, "TemplateType", "Edit", id, "Name", name, "Description", "bat 2", "Enabled", "false",
                    "TemplateContentEditorConverterType", converter, "TemplateContentEditorViewName", "PlainEditor"), "TemplateType");
                Stored<TemplateType>(x => x.Id == id, x => { Assert.Equal("bat 2", x.Description); Assert.Equal("PlainEditor", x.TemplateContentEditorViewName); });
            }
            finally
            {
                viewsPath.SetValue(instance, configured);
                Directory.Delete(views, true);
            }
        }

        [Fact]
        public void LocationsAreCreatedAndEditedWithTheirDeploymentAgent()
        {
            var operatorUser = UserWith(UserRole.Operator);
            DeploymentAgent first = null, second = null;
            // Both agents are stored directly, and the assignment inside Put keeps each instance
            // so its Id can be posted as DeploymentAgentId later.
            InUnitOfWork(() =>
            {
                BagOf<DeploymentAgent>().Put(first = new DeploymentAgent(Unique("w6agent"), "http://a/1") { Enabled = true });
                BagOf<DeploymentAgent>().Put(second = new DeploymentAgent(Unique("w6agent"), "http://a/2") { Enabled = true });
            });
            var name = Unique("w6loc");
            AssertRedirectedToIndex(Post(operatorUser, "Location", "Create", null, "Name", name, "Description", "here", "DeploymentAgentId", first.Id.ToString()), "Location");
            var id = Stored<Location>(x => x.Name == name, x => Assert.Equal(first.Id, x.DeploymentAgent.Id)).Id;
            // The edit moves the location from the first agent to the second, so the saved
            // reference must change as well.
            AssertRedirectedToIndex(Post(operatorUser, "Location", "Edit", id, "Name", name, "Description", "there", "DeploymentAgentId", second.Id.ToString()), "Location");
            Stored<Location>(x => x.Id == id, x => { Assert.Equal("there", x.Description); Assert.Equal(second.Id, x.DeploymentAgent.Id); });
        }

        [Fact]
        public void ReleasesAreCreatedEditedAndSetActiveAndReleasedAndARefusedStatusChangeCancelsTheWork()
        {
            var releaseManager = UserWith(UserRole.ReleaseManager);
            // The check is a no-op, so this call just loads the release manager's stored User for
            // its Id.
            var responsible = Stored<User>(x => x.UserName == releaseManager, x => { });
            var name = Unique("w6rel");
            AssertRedirectedToIndex(Post(releaseManager, "Release", "Create", null, "Name", name, "Description", "first", "ResponsibleId", responsible.Id.ToString()), "Release");
            var id = Stored<Release>(x => x.Name == name, x => { Assert.Equal(ReleaseStatus.Planned, x.Status); Assert.Equal(responsible.Id, x.Responsible.Id); }).Id;

            // Setting Released on a Planned release through Edit must re-render Edit with a
            // model-level error, stored under the key "", while the name change in the same post
            // is not saved.
            var refused = Post(releaseManager, "Release", "Edit", id, "Name", name + "x", "Description", "first", "ResponsibleId", responsible.Id.ToString(), "Status", "Released");
            Assert.Equal("Edit", refused.ViewName);
            Assert.Equal("Is not possible to set Release as Released for a Planned Release", refused.ModelState[""].Errors.Single().ErrorMessage);
            // The SetReleased action reports the same refusal by throwing the DomainException to
            // the caller instead of rendering a view.
            var thrown = Assert.ThrowsAny<DomainException>(() => Post(releaseManager, "Release", "SetReleased", id));
            Assert.Equal(refused.ModelState[""].Errors.Single().ErrorMessage, thrown.Message);
            // After both refusals the release must still have its original name and Planned
            // status.
            Stored<Release>(x => x.Id == id, x => { Assert.Equal(name, x.Name); Assert.Equal(ReleaseStatus.Planned, x.Status); });

            // An edit that keeps Planned is accepted, after which the allowed order Planned →
            // Active → Released succeeds.
            AssertRedirectedToIndex(Post(releaseManager, "Release", "Edit", id, "Name", name, "Description", "second", "ResponsibleId", responsible.Id.ToString(), "Status", "Planned"), "Release");
            AssertRedirectedToIndex(Post(releaseManager, "Release", "SetActive", id), "Release");
            AssertRedirectedToIndex(Post(releaseManager, "Release", "SetReleased", id), "Release");
            Stored<Release>(x => x.Id == id, x => { Assert.Equal("second", x.Description); Assert.Equal(ReleaseStatus.Released, x.Status); });
        }
    }
}
