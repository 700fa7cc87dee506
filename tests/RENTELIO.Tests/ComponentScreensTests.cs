/*
 * Drives the component and version screens through the WebSite fixture, posting JSON models as a
 * page would, then reads the stored domain objects back in separate units of work to check what
 * was saved. The constructor stores a ComponentManager user, a server role, two environments, a
 * planned release and a template type with activation, deactivation and deployment templates, and
 * keeps only their ids. MakeComponent builds components directly in the domain. Post and Get go
 * through the site as that user. Value picks a view-model row by parameter and environment, and
 * Values flattens a stored definition into sorted strings that can be compared as whole arrays.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Development;
using Xunit;
using static RENTELIO.Tests.ControllerNails;

namespace RENTELIO.Tests
{
    /// <summary>ComponentController's screens (W12 components, W13 versions) as the site wires them, posted as the
    /// knockout pages post: the JSON of the page's model, changed by the user.</summary>
    public class ComponentScreensTests : IClassFixture<WebSite>
    {
        /// <summary>
        /// Only ids are kept, so every test reloads what it needs through BagOf inside Read, or
        /// hands the id to the site.
        /// </summary>
        private string userName;
        private int userId, roleId, testId, prodId, activationId, otherActivationId, deactivationId, copyTemplateId, unzipId, plannedId;

        /// <summary>
        /// xUnit makes a new instance for each test, so this setup runs before every test; Unique
        /// suffixes keep names from clashing with rows already in the database.
        /// </summary>
        public ComponentScreensTests()
        {
            // The templates are declared outside the lambda so they outlive the unit of work, and
            // their Ids are read only after it ends.
            ITemplate activation = null, otherActivation = null, deactivation = null, copy = null, unzip = null;
            InUnitOfWork(() =>
            {
                var user = Put(new User("Cam", Unique("cam"), ""));
                // Every site request below runs as this user, so this role is what the Component
                // screens see.
                user.AssignRole(UserRole.ComponentManager);
                userName = user.UserName; userId = user.Id;
                roleId = Put(new ServerRole(Unique("Web"), "web servers")).Id;
                testId = Put(new Environment(Unique("Test"), "", user)).Id;
                prodId = Put(new Environment(Unique("Prod"), "", user)).Id;
                plannedId = Put(new Release(Unique("R"), "", user)).Id;
                // Every template below is created through this type rather than stored on its own.
                var type = Put(new TemplateType(Unique("BAT"), "", "RENTELIO.Support.BinaryContentConverters.ASCIIBinaryContentConverter, RENTELIO.Support", "DefaultEditor"));
                // Start has two parameters, a string and an integer; the integer's default that is
                // never filled is later stored as 0.
                activation = type.CreateActivationTemplate(Unique("Start"), "", new byte[0]);
                activation.CreateParameter("ServiceName", "", ParameterType.String);
                activation.CreateParameter("Port", "", ParameterType.Integer);
                // Run exists only to switch a component to, and its one parameter, Command, shows
                // which template's values survive the switch.
                otherActivation = type.CreateActivationTemplate(Unique("Run"), "", new byte[0]);
                otherActivation.CreateParameter("Command", "", ParameterType.String);
                deactivation = type.CreateDeactivationTemplate(Unique("Stop"), "", new byte[0]);
                deactivation.CreateParameter("Timeout", "", ParameterType.Integer);
                // There are two deployment templates with one parameter each, so a version can be
                // moved from Copy to Unzip.
                copy = type.CreateDeploymentTemplate(Unique("Copy"), "", new byte[0]);
                copy.CreateParameter("TargetPath", "", ParameterType.String);
                unzip = type.CreateDeploymentTemplate(Unique("Unzip"), "", new byte[0]);
                unzip.CreateParameter("Folder", "", ParameterType.String);
            });
            // the templates are saved with their type, at the end of the unit of work
            activationId = activation.Id; otherActivationId = otherActivation.Id; deactivationId = deactivation.Id;
            copyTemplateId = copy.Id; unzipId = unzip.Id;
        }

        [Fact]
        public void ComponentIsCreatedAndItsParameterValuesAreSetChangedAndCleared()
        {
            var name = Unique("Site");
            var fields = new Dictionary<string, object> { { "Name", name }, { "Description", "the site" }, { "Enabled", true },
                { "RequiredServerRoleId", roleId }, { "ResponsibleId", userId }, { "ActivationTemplateId", activationId } };
            // The first post leaves out DeactivationTemplateId, so the form should come back as a
            // view carrying the message instead of redirecting.
            var refused = Post("Create", null, fields);
            Assert.Contains("\"View\"", refused);
            Assert.Contains("You must provide an Deactivation Template", refused);

            fields["DeactivationTemplateId"] = deactivationId;
            // With the deactivation template added, the same fields redirect, which means the
            // component was created.
            var created = Post("Create", null, fields);
            Assert.Contains("\"Redirect\"", created);
            // Create answers only with a redirect, so the new id is found by the unique name.
            var id = Read(() => BagOf<Component>().Single(x => x.Name == name).Id);

            // the page shows a default row per parameter and a row per parameter and environment: fill some
            var edit = Get<ComponentViewModel>("Edit", id);
            // A null environment selects the default row, and an environment id selects that
            // environment's row.
            Value(edit.ActivationParameterValues, "ServiceName", null).StringValue = "site";
            Value(edit.ActivationParameterValues, "ServiceName", testId).StringValue = "site-test";
            Value(edit.ActivationParameterValues, "Port", prodId).IntegerValue = 8080;
            Value(edit.DeactivationParameterValues, "Timeout", null).IntegerValue = 30;
            Assert.Contains("\"Redirect\"", Post("Edit", id, edit));

            // then change one environment's value and clear another's
            edit = Get<ComponentViewModel>("Edit", id);
            // Posting an empty string for the test environment's row removes that stored value, as
            // the final check shows.
            Value(edit.ActivationParameterValues, "ServiceName", testId).StringValue = "";
            Value(edit.ActivationParameterValues, "Port", prodId).IntegerValue = 8081;
            Assert.Contains("\"Redirect\"", Post("Edit", id, edit));

            // Worked case: Port's default was never set and stays 0, Port in prod was changed to
            // 8081, ServiceName's default is site and its test row was cleared, and Timeout's
            // default is 30. Under ordinal order "Port@*" sorts before "Port@<id>" because '*'
            // comes before digits.
            Assert.Equal(new[] { "Port@*=0", "Port@" + prodId + "=8081", "ServiceName@*=site", "Timeout@*=30" }, Read(() => Values(BagOf<Component>().GetById(id).ActivationDeactivationDefinition)));
        }

        [Fact]
        public void AnotherActivationTemplateDropsTheOldTemplatesValues()
        {
            // A stored test-environment value on the current activation template shows that stored
            // values are dropped by the switch, not only posted ones.
            var id = MakeComponent(definition =>
                definition.AddEnvironmentParameterValue(definition.ActivationTemplate.Parameters.First(), BagOf<Environment>().GetById(testId)).StringValue = "old");
            var edit = Get<ComponentViewModel>("Edit", id);
            Value(edit.ActivationParameterValues, "ServiceName", prodId).StringValue = "ignored";
            // The posted row for the old template and the stored "old" value should both go; only
            // the new template's Command and the unchanged deactivation's Timeout remain.
            edit.ActivationTemplateId = otherActivationId;
            Assert.Contains("\"Redirect\"", Post("Edit", id, edit));

            // Only parameter names are compared, because the environment ids and values differ
            // from run to run.
            Assert.Equal(new[] { "Command", "Timeout" }, Read(() => Values(BagOf<Component>().GetById(id).ActivationDeactivationDefinition)).Select(x => x.Split('@')[0]));
        }

        [Fact]
        public void VersionIsCreatedEditedAndDeleted()
        {
            var id = MakeComponent(null);
            var libraryId = MakeComponent(null);
            // DependsOn uses a collection initializer, which adds to the list the view model
            // already holds.
            var version = new VersionViewModel { ComponentId = id, Name = "1.0", Description = "first", DeploymentTemplateId = copyTemplateId, ReleaseId = plannedId,
                DependsOn = { new DependencyComponentViewModel { Id = libraryId } } };
            var created = Post("CreateVersion", id, version);
            // The whole redirect is checked, so the version must land on its own component's
            // Versions page.
            Assert.Contains("\"Redirect\",\"Url\":\"/Component/Versions/" + id + "\"", created);
            var versionId = Read(() => BagOf<Component>().GetById(id).Versions.Single().Id);

            var edit = Get<VersionViewModel>("EditVersion", versionId);
            Assert.Equal(new[] { libraryId }, edit.DependsOn.Select(x => x.Id));
            Value(edit.DeploymentParameterValues, "TargetPath", null).StringValue = @"C:\site";
            Value(edit.DeploymentParameterValues, "TargetPath", prodId).StringValue = @"D:\site";
            // Clearing the list and posting it must remove the stored dependency, which is checked
            // as a count of 0 below.
            edit.DependsOn.Clear();
            Assert.Contains("\"Redirect\"", Post("EditVersion", versionId, edit));
            Assert.Equal(new[] { @"TargetPath@*=C:\site", "TargetPath@" + prodId + @"=D:\site" },
                Read(() => Values(BagOf<Version>().GetById(versionId).DeploymentDefinition)));
            // The dependency count and the release id are read in one unit of work and joined into
            // one string.
            Assert.Equal("0 " + plannedId, Read(() => BagOf<Version>().GetById(versionId).DependsOn.Count() + " " + BagOf<Version>().GetById(versionId).Release.Id));

            // a changed deployment template drops the old template's values, whatever rows are posted
            edit = Get<VersionViewModel>("EditVersion", versionId);
            // Switching to Unzip while the TargetPath rows are still posted should leave only
            // Unzip's Folder.
            edit.DeploymentTemplateId = unzipId;
            Assert.Contains("\"Redirect\"", Post("EditVersion", versionId, edit));
            Assert.Equal(new[] { "Folder" }, Read(() => Values(BagOf<Version>().GetById(versionId).DeploymentDefinition)).Select(x => x.Split('@')[0]));

            // Delete is posted as a form with ComponentId rather than as JSON, and the result is
            // checked through its redirect location.
            var deleted = WebSite.Request(userName, "Component", "DeleteVersion", id: versionId, form: new Dictionary<string, string> { { "ComponentId", id.ToString() } });
            Assert.Equal("/Component/Versions/" + id, deleted.RedirectLocation);
            Assert.Empty(Read(() => BagOf<Component>().GetById(id).Versions.ToArray()));
        }

        [Fact]
        public void CopyKeepsValuesAndDependencies()
        {
            var id = MakeComponent(null);
            var libraryId = MakeComponent(null);
            // The original is built directly in the domain inside Read, which commits at its end,
            // so its Id is taken from the returned entity afterwards.
            var originalId = Read(() =>
            {
                var original = BagOf<Component>().GetById(id).CreateVersion("1.0", "");
                // The template is set before its single parameter is fetched, because the values
                // below belong to that template's parameter.
                original.DeploymentDefinition.DeploymentTemplate = BagOf<DeploymentTemplate>().GetById(copyTemplateId);
                var path = original.DeploymentDefinition.DeploymentTemplate.Parameters.Single();
                original.DeploymentDefinition.GetDefaultParameterValue(path).StringValue = @"C:\site";
                original.DeploymentDefinition.AddEnvironmentParameterValue(path, BagOf<Environment>().GetById(prodId)).StringValue = @"D:\site";
                original.AddDependency(BagOf<Component>().GetById(libraryId));
                BagOf<Component>().GetById(id).AddVersion(original);
                return original;
            }).Id;

            // a copy the form refuses (no name) comes back to the copy form, which still posts to the copy
            var refused = WebSite.Request(userName, "Component", "CreateVersionCopy", form: new Dictionary<string, string> { { "originalId", originalId.ToString() }, { "ComponentId", id.ToString() } });
            Assert.Equal("/Component/CreateVersionCopy?originalId=" + originalId, refused.ModelAs<VersionViewModel>().PostUrl);

            // the copy page shows the original's values and dependencies; the user names it and changes one value
            var pathId = Read(() => BagOf<DeploymentTemplate>().GetById(copyTemplateId).Parameters.Single().Id);
            // This is serialized here so Post sends the string as it is;
            // OriginalDeploymentTemplateId equals DeploymentTemplateId, meaning the template is
            // unchanged.
            var copy = JsonConvert.SerializeObject(new { originalId, ComponentId = id, Name = "1.1", Description = "copy", DeploymentTemplateId = copyTemplateId,
                OriginalDeploymentTemplateId = copyTemplateId, DependsOn = new[] { new { Id = libraryId } },
                DeploymentParameterValues = new object[] {
                    new { ParameterId = pathId, ParameterType = "String", StringValue = @"C:\site" },
                    new { ParameterId = pathId, ParameterType = "String", EnvironmentId = prodId, StringValue = @"E:\site" } } });
            Assert.Contains("\"Redirect\"", Post("CreateVersionCopy", null, copy));

            var copiedId = Read(() => BagOf<Component>().GetById(id).Versions.Single(x => x.Name == "1.1").Id);
            // The prod value must be the posted E:\site, not the original's D:\site, so the user's
            // change wins over the original's value.
            Assert.Equal(new[] { @"TargetPath@*=C:\site", "TargetPath@" + prodId + @"=E:\site" },
                Read(() => Values(BagOf<Version>().GetById(copiedId).DeploymentDefinition)));
            Assert.Equal(new[] { libraryId }, Read(() => BagOf<Version>().GetById(copiedId).DependsOn.Select(x => x.Id).ToArray()));
        }

        [Fact]
        public void CyclicDependencyAndVersionsOfReleasedReleasesComeBackWithMessages()
        {
            var siteId = MakeComponent(null);
            var libraryId = MakeComponent(null);
            var versionId = Read(() =>
            {
                // The site's version depends on the library and sits in a release that becomes
                // active and then released.
                var version = BagOf<Component>().GetById(siteId).CreateVersion("1.0", "released");
                version.DeploymentDefinition.DeploymentTemplate = BagOf<DeploymentTemplate>().GetById(unzipId);
                version.AddDependency(BagOf<Component>().GetById(libraryId));
                var released = Put(new Release(Unique("RR"), "", BagOf<User>().GetById(userId)));
                released.AddVersion(version);
                released.SetActive();
                released.SetReleased();
                return version;
            }).Id;

            // A library version depending on the site closes a cycle with the site version's
            // dependency on the library.
            var cyclic = new VersionViewModel { ComponentId = libraryId, Name = "1.0", Description = "lib", DeploymentTemplateId = unzipId,
                DependsOn = { new DependencyComponentViewModel { Id = siteId } } };
            Assert.Contains("ciclic dependency", Post("CreateVersion", libraryId, cyclic));

            var edit = Get<VersionViewModel>("EditVersion", versionId);
            // Moving the version out of its released release to the planned one must be refused.
            edit.ReleaseId = plannedId;
            Assert.Contains("remove Version for a Released Release", Post("EditVersion", versionId, edit));

            // Deleting the released version must also be refused: the same view returns, carrying
            // one model-wide error under the empty key.
            var delete = WebSite.Request(userName, "Component", "DeleteVersion", id: versionId, form: new Dictionary<string, string> { { "ComponentId", siteId.ToString() } });
            Assert.Equal("DeleteVersion", delete.ViewName);
            Assert.Contains("remove Version for a Released Release", delete.ModelState[""].Errors.Single().ErrorMessage);
            // The version is still stored after the refused delete.
            Assert.Single(Read(() => BagOf<Component>().GetById(siteId).Versions.ToArray()));
        }

        /// <summary>
        /// arrange runs in the same unit of work after both templates are set, so it can add values
        /// for their parameters; null skips it.
        /// </summary>
        private int MakeComponent(System.Action<IActivationDeactivationDefinition> arrange)
        {
            return Read(() =>
            {
                var component = Put(new Component(Unique("C"), "a component", BagOf<ServerRole>().GetById(roleId), BagOf<User>().GetById(userId)));
                component.ActivationDeactivationDefinition.ActivationTemplate = BagOf<ActivationTemplate>().GetById(activationId);
                component.ActivationDeactivationDefinition.DeactivationTemplate = BagOf<DeactivationTemplate>().GetById(deactivationId);
                if (arrange != null)
                    arrange(component.ActivationDeactivationDefinition);
                return component;
            }).Id;
        }

        /// <summary>
        /// Single throws when no row or several rows match, so a missing row fails the test at this
        /// point.
        /// </summary>
        private static Web.Models.Infrastructure.ParameterValueViewModel Value(IEnumerable<Web.Models.Infrastructure.ParameterValueViewModel> rows, string parameter, int? environmentId)
        {
            return rows.Single(x => x.Parameter == parameter && x.EnvironmentId == environmentId);
        }

        /// <summary>Parameter@environment id (* for the default) = serialized value, in order.</summary>
        private static string[] Values(IDefinition definition)
        {
            // Default values are marked with '*' and environment values with the environment's id;
            // ordinal sorting makes the result independent of storage order.
            return definition.DefaultParameterValues.Cast<IParameterValue>().Concat(definition.EnvironmentParameterValues).Select(x => x.Parameter.Name + "@" + (x is IEnvironmentParameterValue ? ((IEnvironmentParameterValue)x).Environment.Id.ToString() : "*") + "=" + ((ParameterValue)x).SerializedValue)
                .OrderBy(x => x, System.StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// A string model is sent unchanged and anything else is serialized. The raw output is
        /// returned, so callers search it for "Redirect", "View" or a message.
        /// </summary>
        private string Post(string action, object id, object model)
        {
            return WebSite.Request(userName, "Component", action, id: id, json: model as string ?? JsonConvert.SerializeObject(model)).Output;
        }

        /// <summary>
        /// This returns the model of the page the action renders, ready to be changed and posted
        /// back.
        /// </summary>
        private T Get<T>(string action, object id)
        {
            return WebSite.Request(userName, "Component", action, id: id).ModelAs<T>();
        }
    }
}
