using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Persistence.Mappings.Users
{
	/// <summary>
	/// One role per row; a user holds several roles through several rows.
	/// </summary>
	public class UserRoleAssignmentMap : EntityMap<UserRoleAssignment>
	{
		public UserRoleAssignmentMap()
		{
			References(x => x.User).Class<User>();
			Map(x => x.UserRole);
		}
	}
}
