using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Infrastructure;
using Xunit;
using static RENTELIO.Tests.ControllerNails;

namespace RENTELIO.Tests
{
    public class WebTests : IClassFixture<WebSite>
    {
        [Fact]
        public void DeploymentAgentIsCreated()
        {
            var name = Unique("agent");
            var response = WebSite.Request("root", "DeploymentAgent", "Create", form: new Dictionary<string, string> { { "Name", name }, { "Address", "127.0.0.1:8731" }, { "Enabled", "true" } });
            Assert.Equal(302, response.StatusCode);
            InUnitOfWork(() => Assert.Equal("127.0.0.1:8731", BagOf<DeploymentAgent>().Single(x => x.Name == name).Address));
        }
    }
}
