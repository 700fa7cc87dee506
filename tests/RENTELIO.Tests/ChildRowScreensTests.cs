/*
 * Exercises the screens whose models carry child rows: templates with parameters, and servers,
 * server roles and environments with their server assignments. Each edit reads the Edit page's
 * view model and changes it; Post sends it back as JSON and reads the answer. The answer is Type
 * "Redirect" on success, or "View" with ModelError; the store is then checked in a unit of work.
 * Infrastructure makes a fresh, uniquely named set of related entities per test, and
 * AssertAssignments checks stored assignments from all three sides.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;
using RENTELIO.Web.Models.Infrastructure;
using RENTELIO.Web.Models.Operations;
using RENTELIO.Web.Support;
using Xunit;
using static RENTELIO.Tests.ControllerNails;

namespace RENTELIO.Tests
{
    /// <summary>The knockout screens with child rows (W7, W9-W11), posted as their pages post: the model as JSON by Ajax,
    /// new rows with Id 0, removed rows with knockout's _destroy flag.</summary>
    public class ChildRowScreensTests : IClassFixture<WebSite>
    {
        [Fact]
        public void TemplatesAreCreatedEditedWithTheirParametersAndCopied()
        {
            var user = UserWith(UserRole.Developer);
            int typeId = 0;
            // The template type is stored first so its id can be posted as TemplateTypeId.
            InUnitOfWork(() => typeId = Put(new TemplateType(Unique("BAT"), "batch", "RENTELIO.Support.BinaryContentConverters.ASCIIBinaryContentConverter, RENTELIO.Support", "DefaultEditor")).Id);
            var name = Unique("Copy files");

            // Purpose "Deployment" must yield an IDeploymentTemplate. The Dropped row is marked
            // _destroy on Create and must never be stored, leaving three parameters.
            var created = Post(user, "Template", "Create", null, new
            {
                Id = 0, Name = name, Description = "copies", Purpose = "Deployment", TemplateTypeId = typeId, MultipleServersSupport = true,
                Parameters = new[] { Parameter("Path", "String"), Parameter("Port", "Integer"), Parameter("Debug", "Boolean"), Parameter("Dropped", "Xml", true) }
            });
            // Success answers with a redirect to the template list.
            Assert.Equal(new[] { "Redirect", "/Template" }, new[] { created.Type, created.Url });
            var id = 0;
            InUnitOfWork(() =>
            {
                var template = BagOf<Template>().Single(x => x.Name == name);
                id = template.Id;
                Assert.IsAssignableFrom<IDeploymentTemplate>(template);
                Assert.Equal(new[] { "Debug:Boolean", "Path:String", "Port:Integer" }, template.Parameters.Select(x => x.Name + ":" + x.Type).OrderBy(x => x));
            });

            // The edit renames Path to Source, drops Port, adds Settings with Id 0 and leaves
            // Debug alone. Debug keeping its id shows that untouched rows are updated in place,
            // not recreated.
            var edit = WebSite.Request(user, "Template", "Edit", id: id).ModelAs<TemplateViewModel>();
            // The Edit model carries the URL it posts back to.
            Assert.Equal("/Template/Edit/" + id, edit.PostUrl);
            edit.Content = "XCOPY %Path% \\\\%Target%";
            edit.Parameters.Single(x => x.Name == "Path").Name = "Source";
            edit.Parameters.Single(x => x.Name == "Port")._destroy = true;
            edit.Parameters.Add(new ParameterViewModel { Name = "Settings", Description = "the settings", Type = ParameterType.Xml });
            var unchangedId = edit.Parameters.Single(x => x.Name == "Debug").Id;
            // One post carries the new, changed and destroyed rows together.
            Assert.Equal("Redirect", Post(user, "Template", "Edit", id, edit).Type);
            InUnitOfWork(() =>
            {
                var template = BagOf<Template>().GetById(id);
                // Content is stored as the ASCII bytes of the edited text.
                Assert.Equal(Encoding.ASCII.GetBytes("XCOPY %Path% \\\\%Target%"), template.Content);
                Assert.Equal(new[] { "Debug:Boolean", "Settings:Xml", "Source:String" }, template.Parameters.Select(x => x.Name + ":" + x.Type).OrderBy(x => x));
                Assert.Equal(unchangedId, template.Parameters.Single(x => x.Name == "Debug").Id);
            });

            // The copy opens in Create (posting there), with the original's content and parameters as new rows.
            var copyPage = WebSite.Request(user, "Template", "CreateCopy", form: new Dictionary<string, string> { { "originalId", id.ToString() } });
            Assert.Equal("Create", copyPage.ViewName);
            var copy = copyPage.ModelAs<TemplateViewModel>();
            Assert.Equal("/Template/Create", copy.PostUrl);
            // Every parameter row of the copy has Id 0, so posting it creates new rows instead of
            // taking over the original's.
            Assert.All(copy.Parameters, x => Assert.Equal(0, x.Id));
            copy.Name = Unique("Copy files again");
            copy.Description = "a copy";
            Assert.Equal("Redirect", Post(user, "Template", "Create", null, copy).Type);
            InUnitOfWork(() =>
            {
                var copied = BagOf<Template>().Single(x => x.Name == copy.Name);
                Assert.IsAssignableFrom<IDeploymentTemplate>(copied);
                Assert.Equal(Encoding.ASCII.GetBytes("XCOPY %Path% \\\\%Target%"), copied.Content);
                Assert.Equal(new[] { "Debug", "Settings", "Source" }, copied.Parameters.Select(x => x.Name).OrderBy(x => x));
            });
        }

        [Fact]
        public void TemplateContentWithAClosingScriptTagStaysInsideThePagesScript()
        {
            // A "</script>" written raw into the page's script block would end it. The JSON must
            // hold no "</" at all, yet still parse back to the same content.
            var model = new TemplateViewModel { Content = "ECHO </script><b>done</b>" };
            var json = new HtmlHelper<TemplateViewModel>(new ViewContext(), new ViewPage()).JSON(model).ToString();

            Assert.DoesNotContain("</", json);
            Assert.Equal(model.Content, (string)JObject.Parse(json)["Content"]);
        }

        [Fact]
        public void ServersAreCreatedAndEditedWithTheirAssignments()
        {
            // A new server gets role 0 in both environments. The edit destroys the second
            // assignment and adds role 1 there, and the kept row must keep its id.
            var infra = new Infrastructure();
            var user = UserWith(UserRole.Operator);
            var name = Unique("SRV");
            Assert.Equal("Redirect", Post(user, "Server", "Create", null, new
            {
                Id = 0, Name = name, Address = "10.1.1.1", Enabled = true, LocationId = infra.Location,
                Assignments = new[] { Assignment(0, infra.Roles[0], infra.Environments[0]), Assignment(0, infra.Roles[0], infra.Environments[1]) }
            }).Type);
            var id = 0;
            // The new server's id is found by its unique name.
            InUnitOfWork(() => id = BagOf<Server>().Single(x => x.Name == name).Id);

            var edit = WebSite.Request(user, "Server", "Edit", id: id).ModelAs<ServerViewModel>();
            var kept = edit.Assignments.Single(x => x.EnvironmentId == infra.Environments[0]);
            edit.Assignments.Single(x => x.EnvironmentId == infra.Environments[1])._destroy = true;
            // On the server screen a new row carries this server's own id beside the two chosen.
            edit.Assignments.Add(Assignment(id, infra.Roles[1], infra.Environments[1]));
            Assert.Equal("Redirect", Post(user, "Server", "Edit", id, edit).Type);
            infra.AssertAssignments(kept.Id, Row(name, infra.RoleNames[0], infra.EnvironmentNames[0]), Row(name, infra.RoleNames[1], infra.EnvironmentNames[1]));
        }

        [Fact]
        public void ServerRolesAreCreatedAndEditedWithTheirAssignmentsAndListTheirComponents()
        {
            var infra = new Infrastructure();
            var user = UserWith(UserRole.Operator);
            var name = Unique("ROLE");
            Assert.Equal("Redirect", Post(user, "ServerRole", "Create", null, new
            {
                Id = 0, Name = name, Description = "role", Enabled = true,
                Assignments = new[] { Assignment(infra.Servers[0], 0, infra.Environments[0]), Assignment(infra.Servers[1], 0, infra.Environments[0]) }
            }).Type);
            var id = 0;
            InUnitOfWork(() =>
            {
                var role = BagOf<ServerRole>().Single(x => x.Name == name);
                id = role.Id;
                // A component on the new role, so the role's Edit page lists exactly one.
                Put(new Component(Unique("Site"), "", role, BagOf<User>().GetById(infra.Responsible)));
            });

            var edit = WebSite.Request(user, "ServerRole", "Edit", id: id).ModelAs<ServerRoleViewModel>();
            Assert.Single(edit.Components);
            var kept = edit.Assignments.Single(x => x.ServerId == infra.Servers[0]);
            edit.Assignments.Single(x => x.ServerId == infra.Servers[1])._destroy = true;
            // On the role screen the new row carries the role's own id.
            edit.Assignments.Add(Assignment(infra.Servers[1], id, infra.Environments[1]));
            Assert.Equal("Redirect", Post(user, "ServerRole", "Edit", id, edit).Type);
            infra.AssertAssignments(kept.Id, Row(infra.ServerNames[0], name, infra.EnvironmentNames[0]), Row(infra.ServerNames[1], name, infra.EnvironmentNames[1]));
        }

        [Fact]
        public void EnvironmentsAreCreatedAndEditedWithResponsibleProductionAndAssignments()
        {
            var infra = new Infrastructure();
            var user = UserWith(UserRole.EnvironmentManager);
            var name = Unique("ENV");
            Assert.Equal("Redirect", Post(user, "Environment", "Create", null, new
            {
                Id = 0, Name = name, Description = "env", Enabled = true, IsProduction = true, ResponsibleId = infra.Responsible,
                Assignments = new[] { Assignment(infra.Servers[0], infra.Roles[0], 0), Assignment(infra.Servers[0], infra.Roles[1], 0) }
            }).Type);
            var id = 0;
            InUnitOfWork(() =>
            {
                var environment = BagOf<Environment>().Single(x => x.Name == name);
                id = environment.Id;
                // Both the production flag and the responsible must have been stored from the
                // create form.
                Assert.Equal(new[] { true, true }, new[] { environment.IsProduction, environment.Responsible.Id == infra.Responsible });
            });

            var edit = WebSite.Request(user, "Environment", "Edit", id: id).ModelAs<EnvironmentViewModel>();
            // The same pattern from the environment side: keep role 0, destroy role 1, and add
            // role 1 on the second server.
            var kept = edit.Assignments.Single(x => x.ServerRoleId == infra.Roles[0]);
            edit.Assignments.Single(x => x.ServerRoleId == infra.Roles[1])._destroy = true;
            edit.Assignments.Add(Assignment(infra.Servers[1], infra.Roles[1], id));
            Assert.Equal("Redirect", Post(user, "Environment", "Edit", id, edit).Type);
            infra.AssertAssignments(kept.Id, Row(infra.ServerNames[0], infra.RoleNames[0], name), Row(infra.ServerNames[1], infra.RoleNames[1], name));
        }

        [Fact]
        public void ADuplicateAssignmentOrAnEmptyRequiredFieldComesBackWithItsMessageAndStoresNothing()
        {
            var infra = new Infrastructure();
            var user = UserWith(UserRole.Operator, UserRole.EnvironmentManager);
            var server = infra.Servers[0];
            // The assignment that every screen below posts again is stored first.
            InUnitOfWork(() => BagOf<Server>().GetById(server).Assign(BagOf<Environment>().GetById(infra.Environments[0]), BagOf<ServerRole>().GetById(infra.Roles[0])));

            // The same assignment added again from each screen, beside a new one that must not be stored either.
            var fromServer = WebSite.Request(user, "Server", "Edit", id: server).ModelAs<ServerViewModel>();
            // The server screen also adds a new valid row beside the duplicate. The single stored
            // assignment afterwards shows the whole post was rejected, the new row included.
            fromServer.Assignments.Add(Assignment(server, infra.Roles[1], infra.Environments[1]));
            fromServer.Assignments.Add(Assignment(server, infra.Roles[0], infra.Environments[0]));
            var fromRole = WebSite.Request(user, "ServerRole", "Edit", id: infra.Roles[0]).ModelAs<ServerRoleViewModel>();
            fromRole.Assignments.Add(Assignment(server, infra.Roles[0], infra.Environments[0]));
            var fromEnvironment = WebSite.Request(user, "Environment", "Edit", id: infra.Environments[0]).ModelAs<EnvironmentViewModel>();
            fromEnvironment.Assignments.Add(Assignment(server, infra.Roles[0], infra.Environments[0]));
            foreach (var answer in new[] { Post(user, "Server", "Edit", server, fromServer), Post(user, "ServerRole", "Edit", infra.Roles[0], fromRole), Post(user, "Environment", "Edit", infra.Environments[0], fromEnvironment) })
            {
                Assert.Equal("View", answer.Type);
                // Each screen answers with its view again and a message about the duplicate.
                Assert.EndsWith("is not possible as it already exists", answer.ModelError);
            }
            InUnitOfWork(() => Assert.Single(BagOf<Server>().GetById(server).Assignments));

            // An empty name and a row with no role are posted. Both messages come back joined by
            // CRLF and are sorted here so their order doesn't matter.
            var nameless = Post(user, "Server", "Create", null, new { Id = 0, Name = "", Address = "10.1.1.9", LocationId = infra.Location, Assignments = new[] { Assignment(0, null, infra.Environments[0]) } });
            Assert.Equal("View", nameless.Type);
            Assert.Equal(new[] { "You must provide a name", "You must provide a Server Role" }, nameless.ModelError.Split(new[] { "\r\n" }, System.StringSplitOptions.None).OrderBy(x => x));
        }

        /// <summary>Two servers of a location, two server roles and two environments of a responsible, all enabled.</summary>
        private class Infrastructure
        {
            /// <summary>
            /// Ids and names are indexed in parallel: Servers[0] is named ServerNames[0], Roles[1]
            /// RoleNames[1], and so on.
            /// </summary>
            public int Location, Responsible;
            public int[] Servers, Roles, Environments;
            public string[] ServerNames, RoleNames, EnvironmentNames;

            public Infrastructure()
            {
                // Everything is stored in one unit of work, with each name made unique so no other
                // test's rows can clash.
                InUnitOfWork(() =>
                {
                    var responsible = Put(new User("Eve", Unique("eve"), ""));
                    var location = Put(new Location(Unique("Here"), "", Put(new DeploymentAgent(Unique("Agent"), "127.0.0.1:1"))));
                    Location = location.Id; Responsible = responsible.Id;
                    ServerNames = new[] { Unique("S1"), Unique("S2") }; RoleNames = new[] { Unique("Web"), Unique("Db") }; EnvironmentNames = new[] { Unique("Test"), Unique("Prod") };
                    Servers = ServerNames.Select(x => Put(new Server(x, "10.0.0.1", location)).Id).ToArray();
                    Roles = RoleNames.Select(x => Put(new ServerRole(x, "role")).Id).ToArray();
                    Environments = EnvironmentNames.Select(x => Put(new Environment(x, "environment", responsible)).Id).ToArray();
                });
            }

            /// <summary>The stored assignments of these (server/role/environment), on all three sides; the kept one unchanged.</summary>
            public void AssertAssignments(int keptId, params string[] expected)
            {
                InUnitOfWork(() =>
                {
                    // Any assignment touching one of these servers, roles or environments is read.
                    // A stray row, such as a destroyed one left behind, then makes the comparison
                    // fail.
                    var stored = BagOf<ServerAssignment>().Where(x => Servers.Contains(x.Server.Id) || Roles.Contains(x.ServerRole.Id) || Environments.Contains(x.Environment.Id)).ToList();
                    Assert.Equal(expected.OrderBy(x => x), stored.Select(x => Row(x.Server.Name, x.ServerRole.Name, x.Environment.Name)).OrderBy(x => x));
                    Assert.Contains(stored, x => x.Id == keptId);
                    // Each stored assignment must also appear in its server's, role's and
                    // environment's own collections.
                    Assert.All(stored, x => Assert.True(x.Server.Assignments.Contains(x) && x.ServerRole.Assignments.Contains(x) && x.Environment.Assignments.Contains(x)));
                });
            }
        }

        /// <summary>
        /// Row("S1", "Web", "Test") gives "S1/Web/Test".
        /// </summary>
        private static string Row(params string[] names) => string.Join("/", names);

        /// <summary>
        /// Type goes as the string the page posts, e.g. "Integer", and _destroy marks a row to
        /// drop.
        /// </summary>
        private static object Parameter(string name, string type, bool destroyed = false) =>
            new { Id = 0, Name = name, Description = name + " of the template", Type = type, _destroy = destroyed };

        /// <summary>A new row as the pages add it: the screen's own entity's id (0 on Create) beside the two chosen.</summary>
        private static ServerAssignmentViewModel Assignment(int? server, int? role, int? environment) =>
            new ServerAssignmentViewModel { ServerId = server, ServerRoleId = role, EnvironmentId = environment };

        /// <summary>Posts the page's model as its page does (its JSON by Ajax) and reads the AjaxActionResult answered.</summary>
        private static Answer Post(string user, string controller, string action, int? id, object model) =>
            JsonConvert.DeserializeObject<Answer>(WebSite.Request(user, controller, action, id: id, json: JsonConvert.SerializeObject(model)).Output);

        /// <summary>
        /// Type is "Redirect" or "View", Url is the redirect target and ModelError holds the
        /// validation messages.
        /// </summary>
        private class Answer { public string Type, Url, ModelError; }
    }
}
