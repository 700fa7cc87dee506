/*
 * Models a deployment agent with a name, an address, an enabled flag and the locations it serves.
 * Adding or removing a location keeps both sides linked: the location's DeploymentAgent is pointed
 * at this agent or cleared. A location that already has another agent is first removed from that
 * agent's list before it joins this one.
 */
using System.Collections.Generic;
using System.Linq;
using NailsFramework.Persistence;
using RENTELIO.Domain.Operations;

namespace RENTELIO.Domain.Infrastructure
{
    public class DeploymentAgent : Model<DeploymentAgent>, IDeploymentAgent
    {
		private IList<ILocation> locations = new List<ILocation>();

        public virtual int Id { get; private set; }

		public virtual string Name { get; set; }

		public virtual bool Enabled { get; set; }

		public virtual string Address { get; set; }

		public virtual IEnumerable<ILocation> Locations 
		{ 
			get { return this.locations; } 
		}

        protected DeploymentAgent()
        {
            // Agents start enabled, whichever constructor creates them.
            this.Enabled = true;
        }

        public DeploymentAgent(string name, string address) : this()
        {
            this.Name = name;
            this.Address = address;
        }

		public virtual void AddLocation(ILocation location)
		{
			if (!this.locations.Contains(location))
			{
				// Detach from the previous agent first, so the old agent's list no longer holds
				// the location once it moves here.
				if (location.DeploymentAgent != null)
				{
					location.DeploymentAgent.RemoveLocation(location);
				}

				this.locations.Add(location);
				location.DeploymentAgent = this; // bidirectional relationship
			}			
		}

		public virtual void RemoveLocation(ILocation location)
		{
			if (this.locations.Contains(location))
			{
				this.locations.Remove(location);
				location.DeploymentAgent = null; // bidirectional relationship
			}			
		}
	}
}
