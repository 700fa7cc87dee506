/*
 * Contract for an environment: enable and production flags, a responsible user, and read-only
 * sequences of server assignments and active versions.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Audit;
using RENTELIO.Domain.Development;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Operations
{
	public interface IEnvironment : IDescribedEntity
	{
		bool Enabled { get; set; }
		bool IsProduction { get; set; }
		IUser Responsible { get; set; }
		IEnumerable<IServerAssignment> Assignments { get; }
		IEnumerable<IActiveVersion> ActiveVersions { get; }

		/// <summary>
		/// A server plus a role identifies a pairing here, while the AddAssignment and
		/// RemoveAssignment pair below takes an already built IServerAssignment.
		/// </summary>
		void Assign(IServer server, IServerRole role);
		void Unassign(IServer server, IServerRole role);
	    void AddAssignment(IServerAssignment assignment);
	    void RemoveAssignment(IServerAssignment assignment);
        void RegisterReleaseDeployment(IRelease release);
	    void UnregisterComponentDeployed(IComponent component);
	}
}
