/*
 * Contract for a server role: an enable flag, read-only sequences of its server assignments and
 * components, and methods to change both.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Development;

namespace RENTELIO.Domain.Operations
{
	public interface IServerRole : IDescribedEntity
	{
		bool Enabled { get; set; }
		IEnumerable<IServerAssignment> Assignments { get; }
		IEnumerable<IComponent> Components { get; }
		/// <summary>
		/// Mirrors IEnvironment.Assign, taking the environment as the argument in place of the
		/// role.
		/// </summary>
		void Assign(IServer server, IEnvironment environment);
		void Unassign(IServer server, IEnvironment environment);
	    void AddAssignment(IServerAssignment assignment);
	    void RemoveAssignment(IServerAssignment assignment);
		void AddComponent(IComponent component);
		void RemoveComponent(IComponent component);
	}
}
