/*
 * Describes a deployable component with an enabled flag, a required server role, a responsible
 * user and an activation/deactivation definition. It owns its versions, creating them from a name
 * and description, and tracks the versions that depend on it.
 */
using System.Collections.Generic;
using RENTELIO.Domain.Infrastructure;
using RENTELIO.Domain.Operations;
using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Development
{
    public interface IComponent : IDescribedEntity
    {
		bool Enabled { get; set; }

		IActivationDeactivationDefinition ActivationDeactivationDefinition { get; }

        IServerRole RequiredServerRole { get; set; }

		IUser Responsible { get; set; }

		IEnumerable<IVersion> Versions { get; }
        
        IEnumerable<IVersion> Dependants { get; }
        
		void AddDependant(IVersion version);

        IVersion CreateVersion(string name, string description);

		void RemoveVersion(IVersion version);
		
		void RemoveDependant(IVersion version);
    }
}
