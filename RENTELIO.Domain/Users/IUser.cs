/*
 * Describes a user with a login name, an email and an enabled flag, whose roles can be assigned,
 * removed and tested.
 */
using System.Collections.Generic;

namespace RENTELIO.Domain.Users
{
	public interface IUser : INamedEntity
	{
        string UserName { get; set; }

		string Email { get; set; }
		
		bool Enabled { get; set; }

		IEnumerable<IUserRoleAssignment> AssignedRoles { get; }

		void AssignRole(UserRole userRole);
		
		void UnassignRole(UserRole userRole);

        bool Is(UserRole userRole);
	}
}
