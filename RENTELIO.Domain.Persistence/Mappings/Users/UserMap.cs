using RENTELIO.Domain.Users;

namespace RENTELIO.Domain.Persistence.Mappings.Users
{
	public class UserMap : NamedEntityMap<User>
	{
		public UserMap()
		{
			// Required, and unique across all users.
			Map(x => x.UserName).Not.Nullable().Unique();
			Map(x => x.Email);
			Map(x => x.Enabled);
			HasMany<UserRoleAssignment>(x => x.AssignedRoles).Access.CamelCaseField();
		}
	}
}
