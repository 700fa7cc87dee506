/*
 * Describes a server at a location that is assigned to environments in server roles. Assignments
 * are made or removed per environment and role pair, and the server's environments and roles are
 * read from those assignments.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Infrastructure;

namespace RENTELIO.Domain.Operations
{
    public interface IServer : INamedEntity
	{
		string Address { get; set; }

		bool Enabled { get; set; }
		
		ILocation Location { get; set; }

		IEnumerable<IServerAssignment> Assignments { get; }

		IEnumerable<IEnvironment> Environments { get; }

		IEnumerable<IServerRole> Roles { get; }

		void Assign(IEnvironment environment, IServerRole serverRole);
		
		void Unassign(IEnvironment environment, IServerRole serverRole);
		
		void AddAssignment(IServerAssignment assignment);
		
		void RemoveAssignment(IServerAssignment assignment);
	}
}
