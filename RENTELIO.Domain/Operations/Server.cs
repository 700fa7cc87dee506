/*
 * Models a server whose assignments each pair an environment with a server role. Assign creates
 * one ServerAssignment and registers it on the server, the environment and the role. Unassign
 * finds the matching assignment and removes it from all three. The distinct environments and roles
 * are derived from the assignment list, and equality is by id.
 */
using System.Collections.Generic;
using System.Linq;
using RENTELIO.Domain.Exceptions;
using NailsFramework.Persistence;

namespace RENTELIO.Domain.Operations
{
	public class Server : Model<Server>, IServer
	{
		private IList<IServerAssignment> assignments = new List<IServerAssignment>();

        public virtual int Id { get; private set;}

		public virtual string Name { get; set; }

		public virtual string Address { get; set; }

		public virtual bool Enabled { get; set; }

		public virtual ILocation Location { get; set; }

		public virtual IEnumerable<IServerAssignment> Assignments
		{
			get { return assignments; }
		}

		public virtual IEnumerable<IEnvironment> Environments
		{
			get
			{ 
				// Distinct relies on the environments' own Equals and GetHashCode, so an
				// environment held in several roles appears only once.
				return 
					(from assignment in assignments
					select assignment.Environment).Distinct();
			}
		}

		public virtual IEnumerable<IServerRole> Roles
		{
			get
			{
				return 
					(from assignment in assignments
					select assignment.ServerRole).Distinct();
			}
		}

		protected Server()
		{
			this.Enabled = true;
		}

		public Server(string name, string address, ILocation location) : this()
		{
			this.Name = name;
			this.Address = address;
			this.Location = location;
		}

		public override bool Equals(object obj)
		{
            return EntityEqualityHelper.Equals(this, obj);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public virtual void Assign(IEnvironment environment, IServerRole serverRole)
		{
			// The server's own AddAssignment runs first, so a duplicate pair throws before the
			// environment or role is touched.
			var assignment = new ServerAssignment(this, serverRole, environment);
			this.AddAssignment(assignment);
			environment.AddAssignment(assignment);
			serverRole.AddAssignment(assignment);
		}

		public virtual void Unassign(IEnvironment environment, IServerRole serverRole)
		{
			// At most one match exists, because AddAssignment rejects a second assignment for the
			// same pair; when none is found, nothing is done.
			var assignment = 
				(from x in this.Assignments 
				 where x.Environment.Equals(environment) && x.ServerRole.Equals(serverRole) 
				 select x).FirstOrDefault();

			if (assignment != null)
			{
				this.RemoveAssignment(assignment);
				environment.RemoveAssignment(assignment);
				serverRole.RemoveAssignment(assignment);
			}
		}

		public virtual void AddAssignment(IServerAssignment assignment)
		{
			// Refuses an assignment that was made for a different server.
			if (!this.Equals(assignment.Server))
				throw new InvalidAssignmentException(this);

			if((from x in this.Assignments 
				where x.Environment.Equals(assignment.Environment) && x.ServerRole.Equals(assignment.ServerRole) 
				select x).Count() > 0)
				throw new DuplicateAssignmentException(this, assignment.Environment, assignment.ServerRole);

			this.assignments.Add(assignment);
		}

		public virtual void RemoveAssignment(IServerAssignment assignment)
		{
            if (!this.Equals(assignment.Server))
                throw new InvalidAssignmentException(this);

			// Removing an assignment that is not in the list does nothing and raises no error.
			if (this.assignments.Contains(assignment))
			     this.assignments.Remove(assignment);
		}
	}
}
