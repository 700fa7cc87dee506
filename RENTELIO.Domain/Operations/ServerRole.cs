/*
 * Represents a role that servers can play. It holds the components that require the role and the
 * assignments placing it on a server in an environment. Assign creates one ServerAssignment and
 * registers it with this role, the server and the environment, in that order. Unassign finds the
 * assignment by environment and server and removes it from all three. AddComponent and
 * RemoveComponent keep the component's RequiredServerRole in step, moving a component away from
 * its previous role.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using RENTELIO.Support.Exceptions;
using RENTELIO.Domain.Exceptions;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Operations
{
	public class ServerRole : NailsFramework.Persistence.Model<ServerRole>, IServerRole
	{
		public virtual int Id { get; private set; }
		
		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		
		public virtual bool Enabled { get; set; }
		
		public virtual IEnumerable<IComponent> Components {
			get { return components; }
		}
        IList<IComponent> components = new List<IComponent>();
		
		
		public virtual IEnumerable<IServerAssignment> Assignments {
			get { return assignments; }
		}
        IList<IServerAssignment> assignments = new List<IServerAssignment>();
        
        #region Constructors
		
        protected ServerRole()
        {
        	Enabled = true;
        }
        
        public ServerRole(string name, string description)
        	: this()
        {
        	this.Name = name;
        	this.Description = description;
        }
        #endregion
        
        #region Methods
        
        public override bool Equals(object obj)
		{
			return EntityEqualityHelper.Equals(this, obj);
		}
		
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
		
		public virtual void Assign(IServer server, IEnvironment environment)
		{
			var newAssignment = new ServerAssignment(server, this, environment);
			// The role's duplicate check runs first, so a repeated environment and server pair
			// throws before the server or environment is told about it.
			AddAssignment(newAssignment);
			server.AddAssignment(newAssignment);
			environment.AddAssignment(newAssignment);
		}
		
		public virtual void Unassign(IServer server, IEnvironment environment)
		{
			// If no assignment exists for the pair, nothing happens.
			var assignment = Assignments.FirstOrDefault(x => x.Environment.Equals(environment) && x.Server.Equals(server));
			if (assignment != null) {
				RemoveAssignment(assignment);
				environment.RemoveAssignment(assignment);
				server.RemoveAssignment(assignment);
			}
		}
		
		public virtual void AddAssignment(IServerAssignment assignment)
		{
			// An assignment made for another role is refused with InvalidAssignmentException.
			if (!Equals(assignment.ServerRole))
				throw new InvalidAssignmentException(this);
			
			// Allows at most one assignment per environment and server pair for this role.
			if (Assignments.Count(x => x.Environment.Equals(assignment.Environment) && x.Server.Equals(assignment.Server)) > 0)
				throw new DuplicateAssignmentException(this, assignment.Environment, assignment.Server);
			
			assignments.Add(assignment);
		}
		
		public virtual void RemoveAssignment(IServerAssignment assignment)
		{
			if (!Equals(assignment.ServerRole))
				throw new InvalidAssignmentException(this);
			
			// An assignment that isn't in the list is ignored.
			if (assignments.Contains(assignment))
				assignments.Remove(assignment);
		}
		
		public virtual void AddComponent(IComponent component)
		{
			if (!components.Contains(component)) {
				// The component is taken off its previous role first, so it is listed under at
				// most one role.
				if (component.RequiredServerRole != null)
					component.RequiredServerRole.RemoveComponent(component);
				
				components.Add(component);
				component.RequiredServerRole = this;
			}
		}
		
		public virtual void RemoveComponent(IComponent component)
		{
			if (components.Contains(component)) {
				components.Remove(component);
				component.RequiredServerRole = null;
			}
		}
		
        #endregion
	}
}
