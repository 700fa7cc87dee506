/*
 * Groups servers under a named location with an optional deployment agent. AddServer and
 * RemoveServer keep both sides in step by setting the server's Location. Adding a server first
 * takes it out of its previous location.
 */
using System.Linq;
using System.Collections.Generic;

using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Operations
{
	public class Location : NailsFramework.Persistence.Model<Location>, ILocation
	{
		public virtual int Id { get; private set; }
		
		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		
		public virtual IDeploymentAgent DeploymentAgent { get; set; }
		
		public virtual IEnumerable<IServer> Servers {
			get { return servers; }
		}
        IList<IServer> servers = new List<IServer>();
        
        #region Constructors
		
        protected Location()
        {
        }
        
        /// <summary>
        /// This doesn't chain to the parameterless constructor. The agent isn't stored here: the
        /// link is left to the agent's AddLocation, and a null agent leaves none.
        /// </summary>
        public Location(string name, string description, IDeploymentAgent deploymentAgent)
        {
        	this.Name = name;
        	this.Description = description;
        	
        	if (deploymentAgent != null)
        		deploymentAgent.AddLocation(this);
        }
        #endregion
        
        #region Methods

		public virtual void AddServer(IServer server)
		{
			if (!servers.Contains(server)) {
				// Removing the server from its old location first keeps it from being listed in
				// two locations.
				if (server.Location != null)
					server.Location.RemoveServer(server);
				
				servers.Add(server);
				server.Location = this;
			}
		}
		
		public virtual void RemoveServer(IServer server)
		{
			if (servers.Contains(server)) {
				servers.Remove(server);
				// A server that isn't in this list keeps its Location unchanged.
				server.Location = null;
			}
		}
		
		#endregion
	}
}
