/*
 * Contract for a location holding a deployment agent and a read-only sequence of servers, changed
 * through AddServer and RemoveServer.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Operations
{
	public interface ILocation : IDescribedEntity
	{
		IDeploymentAgent DeploymentAgent { get; set; }
		IEnumerable<IServer> Servers { get; }
		void AddServer(IServer server);
	    void RemoveServer(IServer server);
	}
}
